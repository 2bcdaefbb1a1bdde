namespace Milanix.Reader
{
    /// <summary>
    /// GPI状态
    /// </summary>
    public class GPIStatus
    {
        /// <summary>
        /// GPI编号(从1开始)
        /// </summary>
        public int Pin { get; set; }

        /// <summary>
        /// True表示高电平，False表示低电平
        /// </summary>
        public bool State { get; set; }
    }
}
