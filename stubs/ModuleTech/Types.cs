// Stand-in for Silion's ModuleTech SDK and a reader, written from the driver's calls: the types that
// Reader takes and returns. The reader itself is a text file (see Reader.cs and reader.txt).
using System;
using System.Linq;

namespace ModuleTech
{
    /// <summary>
    /// 频率区域
    /// </summary>
    public enum Region
    {
        EU3
    }

    /// <summary>
    /// 标签协议
    /// </summary>
    public enum TagProtocol
    {
        GEN2
    }

    /// <summary>
    /// GEN2协议参数
    /// </summary>
    public static class Gen2
    {
        public enum Session
        {
            Session0,
            Session1,
            Session2,
            Session3
        }

        public enum Target
        {
            A,
            B
        }
    }

    /// <summary>
    /// 读到的一个标签
    /// </summary>
    public class TagReadData
    {
        public string EPCString { get; internal set; }

        /// <summary>
        /// 附加数据(TID)，未要求时为空
        /// </summary>
        public string EMDDataString { get; internal set; }

        public int Antenna { get; internal set; }

        public int Rssi { get; internal set; }

        public int Phase { get; internal set; }

        /// <summary>
        /// 频率(kHz)
        /// </summary>
        public int Frequency { get; internal set; }

        public DateTime Time { get; internal set; }
    }

    /// <summary>
    /// 后台(快速)盘存选项
    /// </summary>
    public class BackReadOption
    {
        /// <summary>
        /// 快速盘存时返回的标签元数据
        /// </summary>
        public class FastReadTagMetaData
        {
            public bool IsReadCnt { get; set; }

            public bool IsRSSI { get; set; }

            public bool IsAntennaID { get; set; }

            public bool IsFrequency { get; set; }

            public bool IsTimestamp { get; set; }

            public bool IsRFU { get; set; }

            /// <summary>
            /// 是否返回附加数据(TID)
            /// </summary>
            public bool IsEmdData { get; set; }
        }

        public bool IsFastRead { get; set; }

        /// <summary>
        /// 一次盘存的持续时间(毫秒)
        /// </summary>
        public int ReadDuration { get; set; }

        /// <summary>
        /// 两次盘存之间的间隔(毫秒)
        /// </summary>
        public uint ReadInterval { get; set; }

        public FastReadTagMetaData FRTMetadata { get; set; }
    }

    /// <summary>
    /// 天线功率，单位1/100 dBm
    /// </summary>
    public class AntPower
    {
        public byte AntId { get; set; }

        public ushort ReadPower { get; set; }

        public ushort WritePower { get; set; }
    }

    /// <summary>
    /// 单协议盘存计划
    /// </summary>
    public class SimpleReadPlan
    {
        public SimpleReadPlan(TagProtocol protocol, int[] antennas, int weight)
        {
            this.Antennas = antennas;
        }

        internal int[] Antennas { get; private set; }
    }

    /// <summary>
    /// 多个盘存计划，使用它们天线的并集
    /// </summary>
    public class MultiReadPlan
    {
        public MultiReadPlan(SimpleReadPlan[] plans)
        {
            this.Antennas = plans.SelectMany(x => x.Antennas).Distinct().ToArray();
        }

        internal int[] Antennas { get; private set; }
    }

    /// <summary>
    /// GPI触发类型
    /// </summary>
    public enum GPITriggerType
    {
        GPI_TRIGGER_BACKREAD_START_STOP
    }

    /// <summary>
    /// 一个GPI的电平
    /// </summary>
    public class GPIState
    {
        public GPIState(int gpiId, bool state)
        {
            this.GpiId = gpiId;
            this.State = state;
        }

        public int GpiId { get; set; }

        public bool State { get; set; }
    }

    /// <summary>
    /// GPI触发：电平等于Trigger1State时开始后台盘存，等于Trigger2State时停止
    /// </summary>
    public class GPITrigger
    {
        public GPIState[] Trigger1State { get; set; }

        public GPIState[] Trigger2State { get; set; }

        public GPITriggerType TriggerType { get; set; }
    }
}
