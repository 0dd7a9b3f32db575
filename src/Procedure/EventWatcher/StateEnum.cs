namespace AlriLin.Procedure.EventWatcher
{
    /// <summary>
    /// 監視者の状態
    /// </summary>
    public enum StateEnum
    {
        /// <summary>
        /// 監視開始
        /// </summary>
        Watching,
        /// <summary>
        /// 監視停止
        /// </summary>
        Stopping,
        /// <summary>
        /// 一時停止
        /// </summary>
        Pausing,
        /// <summary>
        /// 監視終了
        /// </summary>
        Finished,
    }
}
