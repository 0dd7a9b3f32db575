namespace AlriLin.URP.Window
{
    /// <summary>
    /// Separate from ScreenType, though both define a Free value.
    /// </summary>
    public enum WindowType
    {
        /// <summary>
        /// モーダル
        /// </summary>
        Modal,
        
        /// <summary>
        /// モードレス
        /// </summary>
        Modeless,
        
        /// <summary>
        /// モードレスフリー
        /// </summary>
        Free,
    }
}
