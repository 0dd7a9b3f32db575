/*
 * Exposes scene navigation to callers as read-only views over one private NavigationProperties.
 * The same instance is handed to the Navigator in the constructor, so navigations started through
 * Navigator reach subscribers of these properties and run whatever steps were added to these
 * sequences.
 */
namespace AlriLin.Procedure.Scene
{
    using Event;

    /// <summary>
    /// シーンナビゲーションサービス
    /// </summary>
    public class NavigationService
    {
        public readonly Navigator Navigator;

        /// <summary>
        /// Created at field initialisation, so it already exists when the constructor passes it to
        /// the Navigator.
        /// </summary>
        private readonly NavigationProperties _navigationProperties = new NavigationProperties();
         
        public NavigationService()
        {
            Navigator = new Navigator(_navigationProperties);
        }
        
        /// <summary>
        /// Both values are read from static members of NavigationArgument rather than from this
        /// instance, so they are shared across all services.
        /// </summary>
        public string LatestScene => NavigationArgument.LatestScene;

        public object LatestArgument => NavigationArgument.LatestArgument;

        // シーン読み込みの中で設定できる実行シーケンス
        public IReadOnlySequence<INavigationArgument, INavigationArgument> SceneLoadingSequence => _navigationProperties.SceneLoadingSequence;

        // ナビゲーションの中で設定できる実行シーケンス
        public IReadOnlySequence<INavigationArgument, INavigationArgument> InitializeSequence => _navigationProperties.InitializeSequence;

        // ナビゲーション完了イベント
        public IReadOnlySubjectProperty<INavigationArgument> Navigated => _navigationProperties.NavigatedProperty;

        // ナビゲーション実行前イベント
        public IReadOnlySubjectProperty<INavigationArgument> NavigateBefore => _navigationProperties.NavigateBeforeProperty;

        // ナビゲーション実行終了後イベント
        public IReadOnlySubjectProperty<INavigationArgument> NavigateAfter => _navigationProperties.NavigateAfterProperty;
    }
}
