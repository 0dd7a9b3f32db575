/*
 * Declares no members, so any class can implement it without adding anything.
 */
namespace AlriLin.Procedure.Scene
{
    public interface ISceneFlow
    {
    }
}
