using System.Collections.Generic;

namespace Milanix.Reader
{
    /// <summary>
    /// 读写器性能描述
    /// </summary>
    public class ReaderCapability
    {
        /// <summary>
        /// 固件(硬件)版本
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 型号名称
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 型号编号
        /// </summary>
        public string ModelNumber { get; set; }

        /// <summary>
        /// 天线数
        /// </summary>
        public int AntennaCount { get; set; }

        /// <summary>
        /// 支持的无线接口数值
        /// </summary>
        public List<int> RfModes { get; set; }

        /// <summary>
        /// GPI总数
        /// </summary>
        public int GpiCount { get; set; }

        /// <summary>
        /// GPO总数
        /// </summary>
        public int GpoCount { get; set; }

        /// <summary>
        /// 支持的发射功率(dBm)
        /// </summary>
        public List<double> TxPowers { get; set; }

        /// <summary>
        /// 是否支持蜂鸣器
        /// </summary>
        public bool BuzzerSupported { get; set; }

        /// <summary>
        /// 是否支持天线检测
        /// </summary>
        public bool CheckAntennaSupported { get; set; }
    }
}
