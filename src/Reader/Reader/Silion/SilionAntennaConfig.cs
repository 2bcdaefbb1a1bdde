/*
 * Adds per-antenna read and write power in dBm to AntennaConfig. GetConfig fills these from the
 * reader's power table by dividing hundredths of dBm by 100.
 */
namespace Milanix.Reader.Silion
{
    public class SilionAntennaConfig : AntennaConfig
    {
        /// <summary>
        /// 盘存功率(dBm)
        /// </summary>
        public double TxPowerInDbm { get; set; }

        /// <summary>
        /// 写标签时的功率(dBm)
        /// </summary>
        public double WritePowerInDbm { get; set; }

        public SilionAntennaConfig()
            : base()
        {
        }

        public SilionAntennaConfig(ushort portNumber)
            : base(portNumber, true)
        {
        }
    }
}
