/*
 * Narrows the shared OnScreenAllDestroyed window trigger down to the events that carry the one
 * presenter passed to the constructor.
 */
using System;
using AlriLin.DI;
using UniRx;

namespace AlriLin.URP.Window
{
    public class PresenterHelper
    {
        private readonly WindowPresenterBase _base;

        public PresenterHelper(WindowPresenterBase @base)
        {
            _base = @base;
        }

        public IObservable<WindowPresenterBase> OnScreenAllDestroyed
        {
            get
            {
                // Each read builds a new filtered observable from the Ui manager's WindowEvent.
                var ui = this.GetManager<Ui.Ui>();
                return ui.WindowEvent.WindowTrigger.OnScreenAllDestroyed.ReceiveAsObservable()
                    .Where(fetchWindow => fetchWindow == _base);
            }
        }
    }
}
