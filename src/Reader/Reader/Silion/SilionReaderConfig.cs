/*
 * Carries the reader settings that GetConfig fills from the driver and that DeserializeConfig
 * builds from JSON. The parameterless constructor sets the defaults that deserialization starts
 * from. The count-taking constructor adds one enabled 30 dBm antenna per port. TagEncoding and
 * RfMode read and write one backing field, and Ex10FastRead is derived from QuickModeType.
 */
using System;
using System.Collections.Generic;

namespace Milanix.Reader.Silion
{
    /// <summary>
    /// Silion读写器设置数据类型
    /// </summary>
    public class SilionReaderConfig : IReaderConfig
    {
        /// <summary>
        /// Backing field shared by RfMode and the obsolete TagEncoding, so setting either one
        /// changes both.
        /// </summary>
        private int rfMode;

        /// <summary>
        /// Q值,一般情况下设置-1.
        /// </summary>
        public int Qvalue { get; set; }

        /// <summary>
        /// Session值，一般设置为GEN2_Session1.
        /// </summary>
        public int Session { get; set; }

        /// <summary>
        /// 设置目标，默认是A.
        /// 0 代表A
        /// 1 代表B
        /// </summary>
        public int Target { get; set; }

        /// <summary>
        /// 标签编码方式，默认设置GEN2_TAGENCODING_FM0.
        /// </summary>
        [Obsolete("Use RfMode instead.")]
        public int TagEncoding
        {
            get { return rfMode; }
            set { rfMode = value; }
        }

        /// <summary>
        /// 无线接口数值
        /// </summary>
        public int RfMode
        {
            get { return rfMode; }
            set { rfMode = value; }
        }

        /// <summary>
        /// 读TID.
        /// </summary>
        public bool ReadTID { get; set; }

        /// <summary>
        /// 天线配置列表
        /// </summary>
        public List<SilionAntennaConfig> Antennas { get; set; }

        /// <summary>
        /// 快速读取的时候是否开启，开启后时间默认200（毫秒）。
        /// </summary>
        public bool IsFastRead { get; set; }

        /// <summary>
        /// 是否开启silion_EX10快速读取,默认开启
        /// </summary>
        [Obsolete("Use QuickModeType instead.")]
        public bool Ex10FastRead
        {
            // Reports true only when QuickModeType is 3, so modes 1 and 2 read as false.
            get { return QuickModeType == 3; }
            set { QuickModeType = 3; }
        }

        /// <summary>
        /// 快速盘存类型
        /// 1 代表快速模式1；
        /// 2 代表快速模式2；
        /// 3 代表超高速模式。
        /// 其他值保留
        /// </summary>
        public int QuickModeType { get; set; }

        /// <summary>
        /// 快速读取盘存持续时间,单位毫秒(默认200ms).
        /// </summary>
        public int ReadDuration { get; set; }

        /// <summary>
        /// 快速读取一次task后休眠持续时间,单位毫秒(默认0ms).
        /// </summary>
        public int SleepDuration { get; set; }

        /// <summary>
        /// These are the values that any property missing from the JSON given to DeserializeConfig
        /// falls back to.
        /// </summary>
        public SilionReaderConfig()
        {
            Session = 1;
            Target = 0;
            Qvalue = -1;
            RfMode = 1;
            ReadTID = false;
            IsFastRead = true;
            QuickModeType = 3;
            ReadDuration = 200;
            SleepDuration = 0;
            Antennas = new List<SilionAntennaConfig>();
        }

        public SilionReaderConfig(int antennaCount)
            : this()
        {
            // Ports run from 1 to antennaCount, each enabled at 30 dBm for both reading and
            // writing. GetConfig then disables them and overwrites the flags and powers with the
            // reader's values.
            for (int i = 0; i < antennaCount; i++)
            {
                this.Antennas.Add(new SilionAntennaConfig
                {
                    PortNumber = Convert.ToUInt16(i + 1),
                    IsEnabled = true,
                    TxPowerInDbm = 30,
                    WritePowerInDbm = 30
                });
            }
        }

        public void EnableAllAntennas()
        {
            // A null list, which JSON that sets Antennas to null can produce, makes this method
            // and DisableAllAntennas do nothing.
            if (Antennas != null)
            {
                Antennas.ForEach(x => x.IsEnabled = true);
            }
        }

        public void DisableAllAntennas()
        {
            if (Antennas != null)
            {
                Antennas.ForEach(x => x.IsEnabled = false);
            }
        }
    }
}
