using System;
using AlriLin.DI;
using AlriLin.URP.InputGuard;
using UniRx;
using UnityEngine;

namespace AlriLin.URP.Window
{
    public class ModalWindow : WindowPresenterBase
    {
        /// <summary>
        /// Places this window one above the overlay guard, so the guard blocks input behind it but
        /// not the window itself; one below it while a newer modal window is shown.
        /// </summary>
        protected static readonly int AddSortOrder = 1;
        private const int MinSortingOrder = 0;
        private const int MaxSortingOrder = 999;

        public override WindowType Type => WindowType.Modal;

        protected override void Awake()
        {
            base.Awake();
            // Its own open and close-in put this window above the guard, another modal window's drop
            // it below, and other windows' leave it where it is.
            WindowEvent.WindowTrigger.OnOpen.Before.Recieve(ChangeSortingOrder).AddTo(this);
            WindowEvent.WindowTrigger.OnCloseIn.Before.Recieve(ChangeSortingOrder).AddTo(this);
            Setup();
        }

        private IObservable<Unit> ChangeSortingOrder(WindowPresenterBase presenterBase)
        {
            var canvas = GetComponent<Canvas>();
            // The order is applied on the next frame, and the observable then completes.
            return Observable.NextFrame().Take(1)
                .ForEachAsync(_ =>
                {
                    if (presenterBase != this && presenterBase.Type != WindowType.Modal)
                        return;
                    var inputGuard = this.GetManager<InputGuard.InputGuard>();
                    var overlayGuardOrder = inputGuard.OverlayGuard.OverlayCanvas.SortingOrder;
                    var order = overlayGuardOrder + (presenterBase == this ? AddSortOrder : -AddSortOrder);
                    // Example: a guard at 5 gives 6, while a guard at 999 stays 999, level with
                    // the guard.
                    order = Mathf.Clamp(order, MinSortingOrder, MaxSortingOrder);
                    canvas.sortingOrder = order;
                });
        }

        /// <summary>
        /// The guard is keyed by prefab name. The overlay is dimmed to half-transparent white.
        /// </summary>
        private void ShowGuard(WindowPresenterBase window)
        {
            var overlayGuard = this.GetManager<InputGuard.InputGuard>().OverlayGuard;
            overlayGuard.GuardService.Guard(window.Handle.PrefabName);
            overlayGuard.OverlayCanvas.GetComponent<UnityEngine.UI.Image>().color =
                new Color(1f, 1f, 1f, 0.5f);
        }

        private void Setup()
        {
            WindowEvent.WindowTrigger.OnOpen.Before.Recieve(window =>
                    Observable.ReturnUnit()
                        .ForEachAsync(_ =>
                        {
                            if (window != this)
                                return;

                            ShowGuard(window);
                        }))
                .AddTo(this);

            WindowEvent.WindowTrigger.OnDestroy.ReceiveAsObservable()
                .Subscribe(a =>
                {
                    if (a != this)
                        return;

                    var overlayGuard = this.GetManager<InputGuard.InputGuard>().OverlayGuard;
                    // Released only when this window is destroyed, using the same prefab-name key
                    // used to guard it.
                    overlayGuard.GuardService.Unguard(a.Handle.PrefabName);
                })
                .AddTo(this);
        }
    }
}
