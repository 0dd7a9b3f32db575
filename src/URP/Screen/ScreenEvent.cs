/*
 * Each ScreenEvent holds one ScreenTrigger, created with it.
 */
namespace AlriLin.URP.Screen
{
    public class ScreenEvent
    {
        public ScreenTrigger ScreenTrigger { get; } = new ScreenTrigger();
    }
}
