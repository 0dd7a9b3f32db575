/*
 * Carries the before and after scene names and an argument for one navigation. It also records the
 * latest scene name and argument in static fields, read through LatestScene and LatestArgument.
 * Setting Argument publishes the instance on NavigationHooker's async bus, while ReplaceArgument
 * changes the value without publishing.
 */
using AlriLin.Hook;
using UniRx;

namespace AlriLin.Procedure.Scene
{
    public class NavigationArgument : INavigationArgument, INavigationArgumentHook, INavigationArgumentScene, INavigationArgumentObject
    {
        static object LatestObject;
        static string LatestSceneName;
        object _argument;
        public NavigationArgument(string beforeScene, string afterScene, object argument)
        {
            BeforeScene = beforeScene;
            // Every construction overwrites LatestScene, even if the navigation never runs.
            LatestSceneName = AfterScene = afterScene;
            // Going through the setter means construction itself updates LatestArgument and
            // publishes the new instance to the hook bus.
            Argument = argument;
        }
        /// <summary>
        /// True only for an empty string; a null BeforeScene gives false.
        /// </summary>
        public bool IsBeforeSceneAnonymous => BeforeScene == string.Empty;
        public object Argument
        {
            get { return _argument; }
            set
            {
                LatestObject = _argument = value;
                // Subscribe() starts the publish without waiting, so the setter returns before
                // asynchronous hooks finish.
                NavigationHooker.NavigationArgumentReplaceAsyncEventBus.PublishAsyncAsObservable(this).Subscribe();
            }
        }
        public static object LatestArgument => LatestObject;
        public static string LatestScene => LatestSceneName;
        public string BeforeScene { get; }
        public string AfterScene { get; }
        public bool IsLoadingSequence { get; set; }
        public object ReplaceArgument(object obj) => LatestObject = _argument = obj;

    }
}
