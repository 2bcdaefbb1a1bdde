/*
 * Command-line demo that opens a Silion reader on the serial port named by the first argument and
 * prints its capability and current configuration as indented JSON. If a second argument is given,
 * it applies that file as a configuration. It then runs a one-shot inventory, followed by about
 * one second of continuous inventory whose tags arrive through the TagsReported event. Finally it
 * prints the GPI pin states and closes the reader, returning 1 when the port argument is missing
 * or opening fails and 0 otherwise.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Milanix.Reader.Silion;
using Newtonsoft.Json;

namespace Milanix.Reader.Example
{
    /// <summary>
    /// 示例程序：打开读写器，打印性能描述和配置，盘存，开启盘存一秒，读取GPI，然后关闭。
    /// 用法：Reader.Example 串口名 [config.json]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: Reader.Example <serial port> [config.json]");
                return 1;
            }

            SilionReader reader = new SilionReader(new ConnectionConfig
            {
                ConnectionMode = ConnectionMode.SerialPort,
                SerialPortName = args[0]
            });

            // Only opening is guarded, so a false result or an exception both end the program with
            // exit code 1 before any other reader call is made.
            try
            {
                if (reader.Open() == false)
                {
                    Console.WriteLine("Could not open the reader.");
                    return 1;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }

            ReaderCapability capability = reader.ReaderCapability;
            Console.WriteLine("Model {0}, serial number {1}, {2} antennas, power {3} to {4} dBm",
                capability.ModelName, capability.SerialNumber, capability.AntennaCount, capability.TxPowers.Min(), capability.TxPowers.Max());
            Console.WriteLine(JsonConvert.SerializeObject(reader.GetConfig(), Formatting.Indented));

            if (args.Length > 1)
            {
                // The whole file text is passed as-is to SetConfig, and its result is printed
                // without stopping the run.
                Console.WriteLine("Configuration applied: {0}", reader.SetConfig(File.ReadAllText(args[1])));
            }

            Console.WriteLine("Inventory:");
            reader.Inventory(500).ForEach(PrintTag);

            Console.WriteLine("Started:");
            // The handler is attached before Start so tags reported during the timed window below
            // are printed.
            reader.TagsReported += (sender, tags) => tags.ForEach(PrintTag);
            reader.Start();
            // Continuous inventory runs only for the length of this sleep, about one second,
            // before Stop.
            Thread.Sleep(1000);
            reader.Stop();

            foreach (GPIStatus gpi in reader.GetGPIs())
            {
                Console.WriteLine("GPI {0}: {1}", gpi.Pin, gpi.State ? "high" : "low");
            }

            reader.Close();
            return 0;
        }

        private static void PrintTag(Tag tag)
        {
            Console.WriteLine("EPC {0}, TID {1}, antenna {2}, RSSI {3}", tag.EPC, tag.TID, tag.Antenna, tag.RSSI);
        }
    }
}
