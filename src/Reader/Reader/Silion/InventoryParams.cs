/*
 * Holds the driver's in-memory inventory settings: the quick mode type, a per-port enable list and
 * the BackReadOption that SilionReader.Open sends to the reader. Open builds it with one entry per
 * antenna in the reader capability and then adjusts the enable flags. GetConfig later reads the
 * enable flags and fast-read values back out of it.
 */
using System;
using System.Collections.Generic;
using ModuleTech;

namespace Milanix.Reader.Silion
{
    /// <summary>
    /// 盘存参数
    /// </summary>
    internal class InventoryParams
    {
        /// <summary>
        /// 快速盘存类型
        /// 1 代表快速模式1；
        /// 2 代表快速模式2；
        /// 3 代表超高速模式。
        /// 其他值保留
        /// </summary>
        public int QuickModeType { get; set; }

        /// <summary>
        /// 天线配置
        /// </summary>
        public List<AntennaConfig> Antennas { get; private set; }

        /// <summary>
        /// 盘存选项，包含快速盘存，SleepTime等
        /// </summary>
        public BackReadOption BackReadOption;

        /// <summary>
        /// 创建一个InventoryParams默认实例
        /// </summary>
        public InventoryParams()
        {
            // Mode 3 is the default, and GetConfig copies this value into
            // SilionReaderConfig.QuickModeType.
            QuickModeType = 3;

            Antennas = new List<AntennaConfig>();

            // The metadata requested with each fast read turns on counts, RSSI, antenna, frequency
            // and timestamp, and leaves embedded data off. GetConfig reports that embedded-data
            // flag as ReadTID, so it is false by default.
            var frt = new BackReadOption.FastReadTagMetaData()
            {
                IsReadCnt = true,
                IsRSSI = true,
                IsAntennaID = true,
                IsFrequency = true,
                IsTimestamp = true,
                IsRFU = false,
                IsEmdData = false,
            };

            //快速盘存选项
            BackReadOption = new BackReadOption();
            BackReadOption.IsFastRead = true;
            BackReadOption.ReadDuration = 200;
            BackReadOption.ReadInterval = 0;
            BackReadOption.FRTMetadata = frt;
        }

        /// <summary>
        /// 使用默认值创建一个InventoryParams实例
        /// </summary>
        /// <param name="antennaCount">依赖的天线数</param>
        public InventoryParams(int antennaCount)
            : this()
        {
            // Ports are numbered from 1, so an antennaCount of 4 gives enabled ports 1, 2, 3 and
            // 4. A count of zero or less leaves the list empty.
            for (int i = 0; i < antennaCount; i++)
            {
                this.Antennas.Add(new AntennaConfig
                {
                    PortNumber = Convert.ToUInt16(i + 1),
                    IsEnabled = true
                });
            }
        }
    }
}
