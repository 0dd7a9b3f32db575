/*
 * Holds the shared screen triggers that presenters publish and listen on, each carrying the screen
 * it concerns. Async buses and sequences hand back observables that publishers can wait on, while
 * the plain EventBus members OnAndroidBack and OnDestroy only notify.
 */
using AlriLin.Event;
using AlriLin.Procedure;

namespace AlriLin.URP.Screen
{
    public class ScreenTrigger
    {
        public AsyncEventBus<ScreenPresenterBase> Initialize { get; } = new AsyncEventBus<ScreenPresenterBase>();

        /// <summary>
        /// OnMoveIn and OnBackIn are sequences whose stages presenters hook into, both to show a
        /// screen and to grant it control when the sequence completes.
        /// </summary>
        public Sequence<ScreenPresenterBase, ScreenPresenterBase> OnMoveIn { get; } =
            new Sequence<ScreenPresenterBase, ScreenPresenterBase>();

        public AsyncEventBus<ScreenPresenterBase> OnMoveOut { get; } = new AsyncEventBus<ScreenPresenterBase>();

        public Sequence<ScreenPresenterBase, ScreenPresenterBase> OnBackIn { get; } =
            new Sequence<ScreenPresenterBase, ScreenPresenterBase>();

        public AsyncEventBus<ScreenPresenterBase> OnBackOut { get; } = new AsyncEventBus<ScreenPresenterBase>();
        public AsyncEventBus<ScreenPresenterBase> OnForceClose { get; } = new AsyncEventBus<ScreenPresenterBase>();

        public EventBus<ScreenPresenterBase> OnAndroidBack { get; } = new EventBus<ScreenPresenterBase>();
        public EventBus<ScreenPresenterBase> OnDestroy { get; } = new EventBus<ScreenPresenterBase>();

        /// <summary>
        /// Presenters raise OnShow and OnClose in response to the move and back triggers for their
        /// own screen.
        /// </summary>
        public AsyncEventBus<ScreenPresenterBase> OnShow { get; } = new AsyncEventBus<ScreenPresenterBase>();
        public AsyncEventBus<ScreenPresenterBase> OnClose { get; } = new AsyncEventBus<ScreenPresenterBase>();
    }
}
