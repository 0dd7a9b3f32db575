/*
 * Defines dialog screens on top of ModalScreen. Confirm has one button, Either two, Input two
 * buttons and a text field, and Progress a slider. Input runs its flow as a Sequence: Before waits
 * for one OK click, and Do copies the field text into InputDictionary and validates it. A
 * completed run publishes the dictionary through SuccessAsObservable. A failed run is reported
 * through FailureAsObservable and restarts the sequence, so the dialog waits for another click.
 */
using AlriLin.DI;
using AlriLin.URP.Screen;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    public class Confirm : ModalScreen, IConfirm, IDialogFrame
    {
        [SerializeField]
        private Button _button;
        
        public Button OkButton => _button;
    }
    
    public class Either : ModalScreen, IEither, IDialogFrame
    {
        [SerializeField]
        private Button _okButton;
        
        [SerializeField]
        private Button _noButton;
        
        public Button OkButton => _okButton;
        public Button NoButton => _noButton;
    }
    
    public class Input : ModalScreen, IInput, IDialogFrame
    {
        [SerializeField]
        private Button _okButton;
        
        [SerializeField]
        private Button _noButton;
        
        [SerializeField]
        private InputField _inputField;
        
        private readonly AlriLin.Procedure.Sequence<Unit, Unit> _sequence = new AlriLin.Procedure.Sequence<Unit, Unit>();
        /// <summary>
        /// By default an empty field fails validation; the dictionary must hold a string under
        /// "InputField", which SetJson guarantees.
        /// </summary>
        public System.Func<System.Collections.Generic.Dictionary<string, object>, bool> Validation { get; } = ValidationMethod;
        public System.Collections.Generic.Dictionary<string, object> InputDictionary { get; } = new System.Collections.Generic.Dictionary<string, object>();

        public System.IObservable<System.Collections.Generic.Dictionary<string, object>> SuccessAsObservable =>
            _sequence.Complete.AsObservable.Select(_ => InputDictionary);

        public System.IObservable<System.Exception> FailureAsObservable => _sequence.OnError.AsObservable;

        public Button OkButton => _okButton;
        public Button NoButton => _noButton;

        private static bool ValidationMethod(System.Collections.Generic.Dictionary<string, object> arg)
        {
            return (string) arg["InputField"] != string.Empty;
        }
        
        protected override void Awake()
        {
            base.Awake();
            
            // Subscribed before the first run, so a failed validation re-executes the sequence
            // rather than leaving the dialog dead.
            _sequence.OnError.AsObservable.Subscribe(_ => ReSubscribe());

            // Take(1) makes each run consume exactly one OK click.
            _sequence.Before.Recieve(_ => _okButton.OnClickAsObservable().Take(1));

            _sequence.Do.Recieve(_ => SetJson()).AddTo(CompositeDisposable);

            // The empty error handler stops UniRx from rethrowing the failure; errors are instead
            // observed through OnError.
            _sequence.ExecuteAsObservable(Unit.Default, unit => unit).Subscribe(_ => { }, exception => { })
                .AddTo(CompositeDisposable); //初回のサブスクライブ
        }

        private void ReSubscribe()
        {
            _sequence.ExecuteAsObservable(Unit.Default, unit => unit).Subscribe(_ => { }, exception => { })
                .AddTo(CompositeDisposable);
        }

        private System.IObservable<Unit> SetJson()
        {
            return Observable.Create<Unit>(observer =>
            {
                // Cleared each run so a retry never sees values from an earlier attempt.
                InputDictionary.Clear();
                InputDictionary.Add("InputField", _inputField.text);
                var result = Validation(InputDictionary);
                // After OnError the observer has terminated, so the following OnNext and
                // OnCompleted do not reach it on a failed validation.
                if(result == false) observer.OnError(new System.ArgumentException("Validation failed."));
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
                return UniRx.Disposable.Empty;
            });
        }
    }
    
    public class Progress : ModalScreen, IProgress, IDialogFrame
    {
        [SerializeField]
        private UnityEngine.UI.Slider _image;
        public FloatReactiveProperty Amount { get; } = new FloatReactiveProperty();

        protected override void Awake()
        {
            base.Awake();
            
            // Values above 1 are dropped, not clamped; for example, 1.2 leaves the slider at its
            // previous value.
            Amount.Where(f => f <= 1f).Subscribe(f => _image.value = f).AddTo(CompositeDisposable);
        }
    }
}
