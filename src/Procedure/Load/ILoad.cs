namespace AlriLin.Procedure.Load
{
    /// <summary>
    /// 何か非同期でロードする時に使います
    /// </summary>
    public interface ILoad
    {
        /// <summary>
        /// 非同期ロード処理を登録して実行
        /// </summary>
        void StartLoading(ILoadCoroutine loadCoroutine);

        /// <summary>
        /// 全てのロードを中断する
        /// </summary>
        void StopLoading();
    }
}
