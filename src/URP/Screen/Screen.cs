/*
 * Screen presenters for each screen type: FreeScreen reports Free, while ModalScreen and
 * ModelessScreen both report Stack. ModalScreen also serves as a dialog frame, exposing title and
 * body texts, its GameObject and a close stream. It owns a CompositeDisposable that subclasses add
 * subscriptions to, and that is disposed on destroy.
 */
using AlriLin.DI;
using AlriLin.URP.DIalog;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.Screen
{
    public class FreeScreen : ScreenPresenterBase
    {
        public override ScreenType Type
        {
            get { return ScreenType.Free; }
        }
    }

    public class ModalScreen : ScreenPresenterBase, IDialogFrame
    {
        public CompositeDisposable CompositeDisposable { get; } = new CompositeDisposable();
        
        [SerializeField]
        private Text _titleText;
        
        [SerializeField]
        private Text _bodyText;

        public override ScreenType Type
        {
            get { return ScreenType.Stack; }
        }

        public Text Title => _titleText;
        public Text Body => _bodyText;

        public GameObject GameObject => gameObject;
        /// <summary>
        /// Forwards to the base method so the interface can expose it as a property.
        /// </summary>
        public System.IObservable<Unit> CloseAsObservable => base.CloseAsObservable();

        private void OnDestroy()
        {
            CompositeDisposable.Dispose();
        }
    }

    public class ModelessScreen : ScreenPresenterBase
    {
        public override ScreenType Type
        {
            get { return ScreenType.Stack; }
        }
    }
}
