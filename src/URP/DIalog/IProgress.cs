using UnityEngine.UI;
using UniRx;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// 確認ダイアログ
    /// デフォルトで装飾を備えているが、拡張して表示してもよい
    /// </summary>
    public interface IProgress : IDialogFrame
    {
        /// <summary>
        /// どのくらい処理が終了しているのか
        /// </summary>
        FloatReactiveProperty Amount { get; }
    }
}
