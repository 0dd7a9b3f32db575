/*
 * Names the scenes before and after a transition and flags an anonymous source scene.
 */
namespace AlriLin.Procedure.Scene
{
    public interface INavigationArgumentScene
    {
        bool IsBeforeSceneAnonymous { get; }
        string BeforeScene { get; }
        string AfterScene { get; }
    }
}
