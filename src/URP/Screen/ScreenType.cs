namespace AlriLin.URP.Screen
{
    /// <summary>
    /// 画面のタイプ
    /// </summary>
    public enum ScreenType
    {
        /// <summary>
        /// スタック
        /// </summary>
        Stack,
        /// <summary>
        /// 画面
        /// </summary>
        Free,
    }
}
