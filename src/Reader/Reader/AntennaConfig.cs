/*
 * Holds one antenna port's number and enabled flag, plus a List extension that turns on every
 * entry of a list in place.
 */
using System.Collections.Generic;

namespace Milanix.Reader
{
    /// <summary>
    /// 天线配置
    /// </summary>
    public class AntennaConfig
    {
        /// <summary>
        /// 天线端口号(从1开始)
        /// </summary>
        public ushort PortNumber { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled { get; set; }

        public AntennaConfig()
        {
        }

        public AntennaConfig(ushort portNumber, bool isEnabled)
        {
            this.PortNumber = portNumber;
            this.IsEnabled = isEnabled;
        }
    }

    /// <summary>
    /// 天线配置列表的扩展方法
    /// </summary>
    public static class AntennaConfigExtensions
    {
        /// <summary>
        /// 启用列表中的所有天线
        /// </summary>
        /// <param name="antennas">天线配置列表</param>
        public static void EnableAll(this List<AntennaConfig> antennas)
        {
            // The existing objects are changed, so every other holder of these same AntennaConfig
            // instances sees them enabled; an empty list is left as it is.
            antennas.ForEach(x => x.IsEnabled = true);
        }
    }
}
