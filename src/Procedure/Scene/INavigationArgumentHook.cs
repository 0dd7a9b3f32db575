/*
 * Scene-transition argument hook that adds to the before and after scene info; the argument is
 * rewritten through ReplaceArgument, not through a setter.
 */
namespace AlriLin.Procedure.Scene
{
    public interface INavigationArgumentHook : INavigationArgumentScene
    {
        /// <summary>
        /// このタイミングで引数を上差しする。Argumentが呼ばれる時は値が洗い替わっているはず
        /// </summary>
        object ReplaceArgument(object obj);
        
        /// <summary>
        /// 引数を取得する　Setは実装せずに、ReplaceArgumentで引数を操作する
        /// </summary>
        object Argument { get; }
    }
}
