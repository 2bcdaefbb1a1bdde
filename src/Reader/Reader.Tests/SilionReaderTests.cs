/*
 * Tests SilionReader against the ModuleTech stub, in which the reader is a temp text file that the
 * stub reads again on every call. Each test writes that file through Write and opens a reader,
 * usually through Open, which keeps it in opened so that Dispose can close it and delete the file
 * afterwards. Tag reports and GPI changes can arrive on the stub's background threads. Tests
 * therefore collect them under locks or with Interlocked, and use WaitFor to poll for them instead
 * of asserting at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Milanix.Reader.Silion;
using ModuleTech;
using Newtonsoft.Json;
using Xunit;

namespace Milanix.Reader.Tests
{
    /// <summary>
    /// SilionReader的测试：每个测试写一个读写器文件(格式见stubs/ModuleTech/reader.txt)，像程序一样打开读写器
    /// </summary>
    public class SilionReaderTests : IDisposable
    {
        /// <summary>
        /// Reader file shared by most tests. Each tag line holds EPC, TID, antenna, RSSI, phase and
        /// frequency in kHz, with the three tags on antennas 1 to 3. Only antennas 1 and 2 are
        /// listed as connected, so a freshly opened reader reads just the first two tags. The power
        /// line gives 500 to 3300 in the hundredths of a dBm that the stub's AntPower uses, i.e. 5
        /// to 33 dBm.
        /// </summary>
        private const string Sample = "board TYPE_M3E\nmodule TYPE_M6E\nserial 0000001A00002B3C00004D5E\n"
            + "hardware 1.2.0\nsoftware 3.4.1\npower 500 3300\nconnected 1 2\n"
            + "tag E20000000000000000000001 E28000000000000000000001 1 -50 10 920125\n"
            + "tag E20000000000000000000002 E28000000000000000000002 2 -60 20 920625\n"
            + "tag E20000000000000000000003 E28000000000000000000003 3 -70 30 921125\n";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own file in the temp
        /// folder and no reader state is shared between tests.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        private SilionReader opened;

        /// <summary>
        /// 不兼容的读写器设置
        /// </summary>
        private class OtherConfig : IReaderConfig
        {
        }

        public void Dispose()
        {
            // Close before deleting so the reader stops using the file; opened stays null in tests
            // that never set it.
            this.opened?.Close();
            // File.Delete does not throw when the file is missing, e.g. when a test fails before
            // writing it.
            File.Delete(this.path);
        }

        private ConnectionConfig Connection(params object[] args)
        {
            // Without Args the reader takes its default antenna count, which these tests expect to
            // be 4; the stub's Create uses the serial port name as the reader file's path.
            return new ConnectionConfig { ConnectionMode = ConnectionMode.SerialPort, SerialPortName = this.path, Args = args };
        }

        private SilionReader Open(string text)
        {
            this.Write(text);
            this.opened = new SilionReader(this.Connection());
            // A reader that cannot be opened fails the test here rather than later in a less clear
            // assertion.
            Assert.True(this.opened.Open());
            return this.opened;
        }

        /// <summary>
        /// 整体替换读写器文件，使读写器不会读到写了一半的文件
        /// </summary>
        private void Write(string text)
        {
            File.WriteAllText(this.path + ".new", text);
            // Move with overwrite replaces the file in one step, so the stub's GPI watcher, which
            // rereads it every 100 ms on its own thread, never sees a partly written file.
            File.Move(this.path + ".new", this.path, true);
        }

        /// <summary>
        /// Polls every 20 ms for up to 5 seconds and returns false on timeout, so a missing event
        /// fails the assertion instead of hanging the test.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(5);
            while (condition() == false)
            {
                if (DateTime.Now > until)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// With TYPE_M6E the driver is expected to save HopFrequencyMode as 1; with any other
        /// module the key stays unset and the stub's ParamGet returns null for it.
        /// </summary>
        [Theory]
        [InlineData("TYPE_M6E", 1)]
        [InlineData("TYPE_OTHER", null)]
        public void Open_ReadsCapabilityAndEnablesConnectedAntennas(string module, object hopFrequencyMode)
        {
            SilionReader reader = this.Open(Sample.Replace("TYPE_M6E", module));

            ReaderCapability capability = reader.ReaderCapability;
            Assert.Equal("1A2B3C4D5E", capability.SerialNumber);
            Assert.Equal("TYPE_M3E/" + module, capability.ModelName);
            // Range(5, 29) yields 5 through 33, one value per whole dBm between the file's power
            // limits of 500 and 3300.
            Assert.Equal(Enumerable.Range(5, 29).Select(x => (double)x), capability.TxPowers);
            Assert.Equal(4, capability.AntennaCount);
            // Only the antennas named on the connected line start enabled: 1 and 2 of the 4.
            Assert.Equal(new[] { true, true, false, false }, ((SilionReaderConfig)reader.GetConfig()).Antennas.Select(x => x.IsEnabled));
            Assert.Equal(hopFrequencyMode, reader.RawReader.ParamGet("HopFrequencyMode"));

            reader.SetRegion(Region.EU3);
            // The region is expected to be saved through the raw reader's ParamSet, which ParamGet
            // then returns.
            Assert.Equal(Region.EU3, reader.RawReader.ParamGet("Region"));
        }

        [Fact]
        public void Open_FailsWithoutReaderFileOrWithBadAntennaCount()
        {
            // No file exists yet, so the stub's Create returns null; Assert.Throws checks the
            // exact type, so Open must throw a plain Exception.
            Assert.Throws<Exception>(() => new SilionReader(this.Connection()).Open());

            this.Write(Sample);
            // An antenna count of 5 is rejected when opening, while a non-numeric count is already
            // rejected by the constructor.
            Assert.Throws<ArgumentException>(() => new SilionReader(this.Connection(5)).Open());
            Assert.Throws<ArgumentException>(() => new SilionReader(this.Connection("four")));
        }

        [Theory]
        [InlineData("0000001A00002B3C00004D5E", "1A2B3C4D5E")]
        [InlineData("0102030405060708090A0B0C", "3456789ABC")]
        public void Open_OnOtherBoardReadsSerialNumberByFrame(string serial, string serialNumber)
        {
            // On a board other than TYPE_M3E the serial number is expected to come from the frame
            // sent through SendandRev, whose stub reply puts the file's serial bytes after a
            // five-byte header.
            this.Write(Sample.Replace("TYPE_M3E", "TYPE_OTHER").Replace("0000001A00002B3C00004D5E", serial));
            // Connects by network port instead; the address is the reader file's path, as the
            // serial port name is elsewhere.
            this.opened = new SilionReader(new ConnectionConfig { ConnectionMode = ConnectionMode.NetworkPort, NetworkAddress = this.path });

            Assert.True(this.opened.Open());
            Assert.Equal(serialNumber, this.opened.ReaderCapability.SerialNumber);
        }

        [Fact]
        public void SetConfig_AppliesEveryValueThatGetConfigReads()
        {
            SilionReader reader = this.Open(Sample);
            SilionReaderConfig config = new SilionReaderConfig(4)
            {
                Qvalue = 4,
                Session = 2,
                Target = 1,
                RfMode = 17,
                ReadTID = true,
                IsFastRead = false,
                QuickModeType = 1,
                ReadDuration = 100,
                SleepDuration = 50
            };
            for (int i = 0; i < 4; i++)
            {
                // Enables antennas 2 and 3 (indexes 1 and 2) and gives each antenna distinct
                // powers, 20 to 23 and 25 to 28 dBm, so a mixed-up antenna would show in the JSON.
                config.Antennas[i].IsEnabled = i == 1 || i == 2;
                config.Antennas[i].TxPowerInDbm = 20 + i;
                config.Antennas[i].WritePowerInDbm = 25 + i;
            }
            string json = JsonConvert.SerializeObject(config);

            Assert.True(reader.SetConfig(json));
            // Serializing what GetConfig reads back must equal the JSON sent, so every value set
            // above has to reach the reader and come back unchanged.
            Assert.Equal(json, JsonConvert.SerializeObject(reader.GetConfig()));
            // Of the three tags only those on the enabled antennas 2 and 3 are read.
            Assert.Equal(new ushort[] { 2, 3 }, reader.Inventory(10).Select(x => x.Antenna));

            // An empty string and a config of another type are refused with false, while a config
            // with no antenna enabled throws.
            Assert.False(reader.SetConfig(""));
            Assert.False(reader.SetConfig(new OtherConfig()));
            config.DisableAllAntennas();
            Assert.Equal("No antenna enabled!", Assert.Throws<Exception>(() => reader.SetConfig(config)).Message);
        }

        [Fact]
        public void SetPower_SetsEveryAntennaToAPowerOfTxPowers()
        {
            SilionReader reader = this.Open(Sample);

            Assert.True(reader.SetPower(20));
            // SetPower is expected to give both read and write power the same value on every
            // antenna.
            Assert.All(((SilionReaderConfig)reader.GetConfig()).Antennas, x => Assert.Equal((20.0, 20.0), (x.TxPowerInDbm, x.WritePowerInDbm)));
            // 34 dBm is above the 33 dBm maximum from the power line.
            Assert.Throws<ArgumentException>(() => reader.SetPower(34));
        }

        [Fact]
        public void Inventory_ReportsTagsOfEnabledAntennasWithTidOnlyWhenAsked()
        {
            SilionReader reader = this.Open(Sample);

            List<Tag> tags = reader.Inventory(10);
            Assert.Equal(new[] { "E20000000000000000000001", "E20000000000000000000002" }, tags.Select(x => x.EPC));
            Assert.Equal(new ushort[] { 1, 2 }, tags.Select(x => x.Antenna));
            Assert.Equal(new[] { -50, -60 }, tags.Select(x => x.RSSI));
            // The stub fills the TID only when the saved BackReadOption asks for embedded data, so
            // without ReadTID every TID is empty.
            Assert.All(tags, x => Assert.Equal("", x.TID));

            SilionReaderConfig config = (SilionReaderConfig)reader.GetConfig();
            config.ReadTID = true;
            reader.SetConfig(config);
            // With ReadTID on, each TID comes from the second column of the tag's line.
            Assert.Equal(new[] { "E28000000000000000000001", "E28000000000000000000002" }, reader.Inventory(10).Select(x => x.TID));
        }

        [Fact]
        public void StartAndStop_ReportTagsBetweenTheirEvents()
        {
            SilionReader reader = this.Open(Sample);
            List<string> events = new List<string>();
            // Handlers may run on the stub's reading thread, so the list is touched only under its
            // lock.
            Action<IEnumerable<string>> add = names =>
            {
                lock (events)
                {
                    events.AddRange(names);
                }
            };
            reader.ReaderStarted += sender => add(new[] { "started" });
            reader.ReaderStopped += sender => add(new[] { "stopped" });
            reader.TagsReported += (sender, tags) => add(tags.Select(x => x.EPC));

            Assert.True(reader.Start());
            // A second Start while reading is already running returns false.
            Assert.False(reader.Start());
            // Three entries means started plus at least two reported EPCs; a report adds one entry
            // per tag.
            Assert.True(WaitFor(() => { lock (events) { return events.Count >= 3; } }));
            Assert.True(reader.Stop());
            Assert.Equal("started", events.First());
            Assert.Equal("stopped", events.Last());
            // Reports repeat while reading runs, so only the distinct EPCs between the two events
            // are compared; the stub's reading thread raises no report once a stop is requested,
            // which keeps stopped last.
            Assert.Equal(new[] { "E20000000000000000000001", "E20000000000000000000002" }, events.Skip(1).SkipLast(1).Distinct());

            reader.Start();
            // Close on a started reader is expected to stop reading and raise the stopped event.
            reader.Close();
            Assert.False(reader.IsStarted);
            Assert.Equal("stopped", events.Last());
        }

        [Fact]
        public void Gpis_ReadTheFileLevelsAndSetGPOWritesIt()
        {
            SilionReader reader = this.Open(Sample + "gpi 1 1\ngpi 3 1\n");

            // The stub has four GPIs; pins without a gpi line, or with level 0, read as low.
            Assert.Equal(new[] { (1, true), (2, false), (3, true), (4, false) }, reader.GetGPIs().Select(x => (x.Pin, x.State)));
            Assert.True(reader.GetGPI(3).State);
            Assert.False(reader.GetGPI(4).State);
            Assert.True(reader.SetGPO(2, true));
            // The stub's GPOSet rewrites the pin's gpo line, or appends one, in the reader file.
            Assert.Contains("gpo 2 1", File.ReadAllLines(this.path));

            // Pins are numbered 1 to 4, so 5 and 0 are out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => reader.GetGPI(5));
            Assert.Throws<ArgumentOutOfRangeException>(() => reader.SetGPO(0, true));
        }

        [Fact]
        public void SetGPITrigger_ReadsWhileEveryGpiIsHighAndStopsWhenThePinIsLow()
        {
            SilionReader reader = this.Open(Sample);
            int reports = 0;
            List<GPIStatus> changes = new List<GPIStatus>();
            // Reports come from the stub's reading thread, hence Interlocked here and
            // Volatile.Read below.
            reader.TagsReported += (sender, tags) => Interlocked.Increment(ref reports);
            reader.GPIStateChanged += (sender, status) =>
            {
                lock (changes)
                {
                    changes.Add(status);
                }
            };

            // Triggers on pin 2; the test name gives the rule: read while every GPI is high, stop
            // when that pin goes low.
            Assert.True(reader.SetGPITrigger(true, 2));
            // All four pins go high in one replacement of the file; reading must start, and each
            // pin must be reported high.
            this.Write(Sample + "gpi 1 1\ngpi 2 1\ngpi 3 1\ngpi 4 1\n");
            Assert.True(WaitFor(() => Volatile.Read(ref reports) > 0));
            lock (changes)
            {
                Assert.Equal(new[] { 1, 2, 3, 4 }, changes.Where(x => x.State).Select(x => x.Pin));
            }

            this.Write(Sample + "gpi 1 1\ngpi 3 1\ngpi 4 1\n");
            Assert.True(WaitFor(() => { lock (changes) { return changes.Any(x => x.Pin == 2 && x.State == false); } }));
            int reportsWhenLow = Volatile.Read(ref reports);
            // Long enough for further reports to arrive if reading had not stopped when pin 2 went
            // low.
            Thread.Sleep(600);
            Assert.Equal(reportsWhenLow, Volatile.Read(ref reports));
        }

        [Fact]
        public void GetRfModeName_NamesKnownModesOnly()
        {
            SilionReader reader = new SilionReader(this.Connection());

            // Works without opening the reader: 17 has a name, while 4 gives an empty string.
            Assert.Equal("Profile1", reader.GetRfModeName(17));
            Assert.Equal("", reader.GetRfModeName(4));
        }

        [Fact]
        public void Calls_OnAReaderThatIsNotOpen_ReturnFalseOrNull()
        {
            // Never opened, so every call below must give false or null instead of throwing.
            SilionReader reader = new SilionReader(this.Connection());

            Assert.Null(reader.GetConfig());
            Assert.False(reader.SetConfig(new SilionReaderConfig(4)));
            Assert.False(reader.SetReadPlan());
            Assert.False(reader.SetPower(20));
            Assert.Null(reader.Inventory(10));
            Assert.False(reader.Start());
            Assert.False(reader.Stop());
            Assert.Null(reader.GetGPIs());
            Assert.Null(reader.GetGPI(1));
            Assert.False(reader.SetGPO(1, true));
            Assert.False(reader.SetGPITrigger(true, 1));
        }
    }
}
