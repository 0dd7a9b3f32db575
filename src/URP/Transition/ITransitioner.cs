namespace AlriLin.URP.Transition
{
    /// <summary>
    /// Range is a plain float. This contract places no bounds on it.
    /// </summary>
    public interface ITransitioner
    {
        /// <summary>
        /// 0がデフォルト 反映サイズ
        /// </summary>
        float Range { get; set; }
    }
}
