/*
 * Window presenter that differs from the base only by reporting WindowType.Modeless.
 */
namespace AlriLin.URP.Window
{
    public class ModelessWindow : WindowPresenterBase
    {
        public override WindowType Type => WindowType.Modeless;
    }
}
