using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// 確認ダイアログ
    /// デフォルトで装飾を備えているが、拡張して表示してもよい
    /// </summary>
    public interface IConfirm : IDialogFrame
    {
        /// <summary>
        /// OKボタン
        /// </summary>
        Button OkButton { get; }
    }
}
