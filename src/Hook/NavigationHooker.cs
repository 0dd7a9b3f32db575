/*
 * Global async bus on which NavigationArgument publishes itself each time its Argument is set.
 */
using AlriLin.Event;
using AlriLin.Procedure.Scene;

namespace AlriLin.Hook
{
    public static class NavigationHooker
    {
        public static readonly AsyncEventBus<INavigationArgumentHook> NavigationArgumentReplaceAsyncEventBus =
            new AsyncEventBus<INavigationArgumentHook>();
    }
}
