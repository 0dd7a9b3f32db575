using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// 確認ダイアログ
    /// デフォルトで装飾を備えているが、拡張して表示してもよい
    /// </summary>
    public interface IEither : IDialogFrame
    {
        /// <summary>
        /// OKボタン
        /// </summary>
        Button OkButton { get; }
        
        /// <summary>
        /// Noボタン
        /// </summary>
        Button NoButton { get; }
    }
}
