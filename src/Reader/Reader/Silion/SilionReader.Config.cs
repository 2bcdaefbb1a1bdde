/*
 * Pushes a SilionReaderConfig to the connected device. Enabled flags are copied into the cached
 * inventoryParams antennas, and read and write powers are sent together as one AntPowerConf array.
 * Next it sets TID reading, fast-read timing, the Gen2 session, Q and target, and the tag
 * encoding. The method's result is the result of SetReadPlan. It returns false before changing
 * anything when not connected or when config is not a SilionReaderConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModuleTech;

namespace Milanix.Reader.Silion
{
    public partial class SilionReader
    {
        /// <summary>
        /// 设置读写器配置(GetConfig的逆操作)
        /// </summary>
        /// <param name="config">读写器配置,须为SilionReaderConfig</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool SetConfig(IReaderConfig config)
        {
            if (IsConnected != true)
            {
                return false;
            }

            SilionReaderConfig silionConfig = config as SilionReaderConfig;
            if (silionConfig == null)
            {
                return false;
            }

            //天线启用状态和功率
            List<AntPower> allAntPower = new List<AntPower>();
            foreach (var ant in silionConfig.Antennas)
            {
                // Antennas whose port is not in inventoryParams.Antennas are skipped, so neither
                // their enabled flag nor their power is sent.
                var inventoryAnt = inventoryParams.Antennas.FirstOrDefault(x => x.PortNumber == ant.PortNumber);
                if (inventoryAnt == null)
                {
                    continue;
                }

                inventoryAnt.IsEnabled = ant.IsEnabled;

                AntPower ap = new AntPower();
                ap.AntId = (byte)ant.PortNumber;
                // Power is sent in hundredths of a dBm, for example 30 dBm becomes 3000 and 27.5
                // becomes 2750. Convert.ToUInt16 rounds and throws OverflowException for negative
                // values or values above 655.35 dBm.
                ap.ReadPower = Convert.ToUInt16(ant.TxPowerInDbm * 100);
                ap.WritePower = Convert.ToUInt16(ant.WritePowerInDbm * 100);

                allAntPower.Add(ap);
            }

            this.reader.ParamSet("AntPowerConf", allAntPower.ToArray());

            //盘存参数
            inventoryParams.BackReadOption.FRTMetadata.IsEmdData = silionConfig.ReadTID;

            //快速盘存参数
            inventoryParams.BackReadOption.IsFastRead = silionConfig.IsFastRead;
            inventoryParams.BackReadOption.ReadDuration = silionConfig.ReadDuration;
            inventoryParams.BackReadOption.ReadInterval = (uint)silionConfig.SleepDuration;
            inventoryParams.QuickModeType = silionConfig.QuickModeType;

            this.reader.ParamSet("Gen2Session", (Gen2.Session)silionConfig.Session);
            this.reader.ParamSet("Gen2Qvalue", silionConfig.Qvalue);
            this.reader.ParamSet("Gen2Target", (Gen2.Target)silionConfig.Target);

            //标签Profile
            this.reader.ParamSet("gen2tagEncoding", silionConfig.RfMode);

            // The BackReadOption fields changed above reach the device only through this call, so
            // it must follow them.
            this.reader.ParamSet("BackReadOption", inventoryParams.BackReadOption);

            // None of the ParamSet results are checked here, so the returned value reflects only
            // SetReadPlan.
            return SetReadPlan();
        }
    }
}
