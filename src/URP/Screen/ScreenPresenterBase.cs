/*
 * Base MonoBehaviour for screens that ties each screen's lifecycle to the shared ScreenEvent owned
 * by the Ui manager. Awake fetches that ScreenEvent and registers a callback with the initialize
 * commander. SetupAsObservable completes that commander once the Initialize publication finishes,
 * and the callback then wires the move, back, show and close handlers. CanControl turns true when
 * a move-in or back-in completes for this screen, and false on move-out or when closing starts.
 * Both close paths publish an async trigger, then announce OnDestroy and destroy the GameObject.
 */
using System;
using AlriLin.DI;
using AlriLin.URP.Ui;
using AlriLin.Utilities;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;

namespace AlriLin.URP.Screen
{
    public class ScreenPresenterBase : MonoBehaviour, IScreen
    {
        /// <summary>
        /// Completed by SetupAsObservable; its IsCompleted stream backs IsInitialized.
        /// </summary>
        private readonly Commander _initializeCommander = new Commander();

        /// <summary>
        /// Starts false, so a screen reports no control until a move-in or back-in for it
        /// completes.
        /// </summary>
        private readonly BoolReactiveProperty _canControl = new BoolReactiveProperty(false);

        public virtual ScreenType Type { get; protected set; }

        protected ScreenEvent ScreenEvent;

        public ReadOnlyReactiveProperty<bool> IsInitialized => _initializeCommander.IsCompleted;

        private ReadOnlyReactiveProperty<bool> _readOnlyCanControl;

        /// <summary>
        /// The read-only wrapper is created on first read and reused after that.
        /// </summary>
        public ReadOnlyReactiveProperty<bool> CanControl => _readOnlyCanControl ??= _canControl.ToReadOnlyReactiveProperty();

        public IObservable<Unit> SetupAsObservable()
        {
            // An already initialized screen returns a single unit at once, so repeated calls never
            // publish Initialize twice.
            return IsInitialized.Value
                ? Observable.ReturnUnit()
                : ScreenEvent.ScreenTrigger.Initialize.PublishAsyncAsObservable(this)
                    .DoOnCompleted(() => _initializeCommander.Done());
        }

        /// <summary>
        ///     IsInitialized.Value == true → Awake() が終わった後
        /// </summary>
        private void StackSetup()
        {
            // Every screen listens on the same shared buses, so each handler compares the
            // published screen with this one and returns a plain unit for any other screen.
            ScreenEvent.ScreenTrigger.OnBackIn.After.Recieve(a => a != this
                    ? Observable.Return(Unit.Default)
                    : ScreenEvent.ScreenTrigger.OnShow.PublishAsyncAsObservable(a))
                .AddTo(this);

            ScreenEvent.ScreenTrigger.OnBackOut.Recieve(a => a != this
                    ? Observable.Return(Unit.Default)
                    : ScreenEvent.ScreenTrigger.OnClose.PublishAsyncAsObservable(a))
                .AddTo(this);

            ScreenEvent.ScreenTrigger.OnMoveOut.Recieve(a => a != this
                    ? Observable.Return(Unit.Default)
                    : ScreenEvent.ScreenTrigger.OnClose.PublishAsyncAsObservable(a))
                .AddTo(this);
        }

        protected virtual void Awake()
        {
            gameObject.RemoveCloneName();
            // Must run before the subscription below, because every handler it wires reads
            // ScreenEvent.
            ScreenEvent = this.GetManager<Ui.Ui>().ScreenEvent;

            _initializeCommander.Subscribe(unit =>
            {
                // Only stack screens show themselves after a back-in and close on back-out.
                if (Type == ScreenType.Stack) StackSetup();

                ScreenEvent.ScreenTrigger.OnBackIn.Complete.AsObservable
                    .Where(a => a == this)
                    .Subscribe(screen => { _canControl.Value = true; })
                    .AddTo(this);

                ScreenEvent.ScreenTrigger.OnMoveOut.Recieve(a => a != this
                        ? Observable.Return(Unit.Default)
                        : Observable.ReturnUnit().ForEachAsync(__ => _canControl.Value = false))
                    .AddTo(this);

                ScreenEvent.ScreenTrigger.OnMoveIn.After.Recieve(a => a != this
                        ? Observable.Return(Unit.Default)
                        : ScreenEvent.ScreenTrigger.OnShow.PublishAsyncAsObservable(a))
                    .AddTo(this);

                // Control is granted once this screen's move-in sequence completes.
                ScreenEvent.ScreenTrigger.OnMoveIn.ExecuteAsObservable(this, a => a)
                    .DoOnCompleted(() => _canControl.Value = true)
                    .Subscribe()
                    .AddTo(this);
            }).AddTo(this);
        }

        /// <summary>
        /// The handle is read from a StackHandleComponent on this GameObject, which builds it once
        /// from the object's name and instance id.
        /// </summary>
        public StackHandle Handle => gameObject.AddDisallowMultipleComponent<StackHandleComponent>().Handle;

        public IObservable<Unit> CloseAsObservable()
        {
            // Control is dropped before the close trigger starts, so the screen reports no control
            // while closing runs.
            _canControl.Value = false;
            return ScreenEvent.ScreenTrigger.OnBackOut.PublishAsyncAsObservable(this)
                .DoOnCompleted(() =>
                {
                    // OnDestroy listeners are told before the GameObject is handed to Destroy.
                    ScreenEvent.ScreenTrigger.OnDestroy.Publish(this);
                    Destroy(gameObject);
                });
        }

        /// <summary>
        /// Publishes OnForceClose instead of OnBackOut, so stack screens skip the OnClose that is
        /// wired to back-out, but still publish OnDestroy and are destroyed.
        /// </summary>
        public IObservable<Unit> ForceCloseAsObservable()
        {
            _canControl.Value = false;
            return ScreenEvent.ScreenTrigger.OnForceClose.PublishAsyncAsObservable(this)
                .DoOnCompleted(() =>
                {
                    ScreenEvent.ScreenTrigger.OnDestroy.Publish(this);
                    Destroy(gameObject);
                });
        }
    }
}
