/*
 * Wraps one WindowTrigger, created together with the event object and never replaced.
 */
namespace AlriLin.URP.Window
{
    public class WindowEvent
    {
        public WindowTrigger WindowTrigger { get; } = new WindowTrigger();
    }
}
