/*
 * Window presenter that differs from the base only by reporting WindowType.Free.
 */
namespace AlriLin.URP.Window
{
	public class FreeWindow : WindowPresenterBase
	{
		public override WindowType Type => WindowType.Free;
	}
}
