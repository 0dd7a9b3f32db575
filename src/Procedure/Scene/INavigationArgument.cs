namespace AlriLin.Procedure.Scene
{
    /// <summary>
    /// What every navigation sequence and event carries: the scenes, the argument, and whether the
    /// loading sequence runs.
    /// </summary>
    public interface INavigationArgument : INavigationArgumentScene, INavigationArgumentObject
    {
        bool IsLoadingSequence { get; }
    }
}
