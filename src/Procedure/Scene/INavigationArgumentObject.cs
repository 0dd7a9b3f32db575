/*
 * Holds an untyped, settable argument carried across a scene transition.
 */
namespace AlriLin.Procedure.Scene
{
    /// <summary>
    /// シーン遷移する際の引数を移すインターフェース
    /// </summary>
    public interface INavigationArgumentObject
    {
        object Argument { get; set; }
    }
}
