using System;

namespace Milanix.Reader
{
    /// <summary>
    /// 盘存到的标签
    /// </summary>
    public class Tag
    {
        /// <summary>
        /// EPC(十六进制字符串)
        /// </summary>
        public string EPC { get; set; }

        /// <summary>
        /// TID(十六进制字符串)，未读TID时为空
        /// </summary>
        public string TID { get; set; }

        /// <summary>
        /// 信号强度(dBm)
        /// </summary>
        public int RSSI { get; set; }

        /// <summary>
        /// 读到标签的天线号
        /// </summary>
        public ushort Antenna { get; set; }

        /// <summary>
        /// 相位角
        /// </summary>
        public int PhaseAngle { get; set; }

        /// <summary>
        /// 频率(kHz)
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// 读到标签的时间
        /// </summary>
        public DateTime ReadTime { get; set; }
    }
}
