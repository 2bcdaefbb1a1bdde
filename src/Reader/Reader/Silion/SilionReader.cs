/*
 * Drives an RFID reader through ModuleTech.Reader and maps its tags, GPI events and parameters
 * onto IReader. Open creates the reader from the connection settings and antenna count, subscribes
 * to its events, builds the capability description and inventory parameters, then applies the
 * back-read option and read plan. Close stops reading, detaches the handlers, disconnects and
 * drops the reader. Most public methods return false or null until Open has succeeded. Tags arrive
 * either asynchronously through TagsReported while started or synchronously from Inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Milanix.Device;
using ModuleTech;

namespace Milanix.Reader.Silion
{
    /// <summary>
    /// SilionReader，SilionTech超高频读写器驱动.
    /// </summary>
    public partial class SilionReader : IReader, IDevice
    {
        #region 公开的属性

        /// <summary>
        /// 设备地址
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// 是否已开启
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// 是否已打开连接
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// 底层Reader对象(仅供测试使用，正常情况下不应该直接访问此属性)
        /// </summary>
        public ModuleTech.Reader RawReader { get { return this.reader; } }

        /// <summary>
        /// 读写器性能描述对象
        /// </summary>
        public ReaderCapability ReaderCapability
        {
            // This is built by Open and is not cleared by Close, so it still holds the last
            // reader's description after a disconnect.
            get{ return readerCapability; }
        }
        #endregion

        #region 公开的事件

        /// <summary>
        /// 当前驱动对象返回标签时触发的事件
        /// </summary>
        public event TagsReportedEventHandler TagsReported;

        /// <summary>
        /// 当reader开始盘点时触发的事件
        /// </summary>
        public event ReaderStartedEvnetHandler ReaderStarted;

        /// <summary>
        /// 当reader停止盘点时触发的事件。
        /// </summary>
        public event ReaderStoppedEventHandler ReaderStopped;

        /// <summary>
        /// GPI状态改变事件
        /// </summary>
        public event GPIStateChangedEventHandler GPIStateChanged;

        #endregion

        #region 构造函数

        /// <summary>
        /// 创建一个SilionReader
        /// </summary>
        /// <param name="connection">连接信息</param>
        public SilionReader(ConnectionConfig connection)
        {
            // Only serial and network connections are accepted. Open repeats the same test to
            // choose which address field to use.
            if (connection.ConnectionMode != ConnectionMode.SerialPort && connection.ConnectionMode != ConnectionMode.NetworkPort)
            {
                throw new NotSupportedException("Only serial and network port connections are supported.");
            }

            // When Args has entries, Args[0] must parse as an integer and becomes antennaCount, so
            // "8" gives 8. A null or empty Args keeps the default of 4.
            if (connection.Args != null && connection.Args.Length != 0 && false == int.TryParse(connection.Args[0].ToString(), out antennaCount))
            {
                //第一个参数必须是天线数
                throw new ArgumentException("The parameter Args needs to specify the number of antennas.", "Args");
            }

            this.connectionConfig = connection;
        }

        public SilionReader(ConnectionConfig connection, int antCount)
            : this(connection)
        {
            // This runs after the Args-based constructor, so an explicit antCount overrides any
            // count parsed from Args.
            this.antennaCount = antCount;
        }
        #endregion

        #region 公开的方法
        /// <summary>
        /// 建立到读写器的连接
        /// </summary>
        /// <returns>打开连接成功返回true; 否则返回false.</returns>
        public bool Open()
        {
            // Opening twice is a no-op that reports success.
            if (this.IsConnected == true)
            {
                return true;
            }

            string addr;
            // The serial port name or the network address becomes the address passed to
            // ModuleTech.Reader.Create.
            if (this.connectionConfig.ConnectionMode == ConnectionMode.SerialPort)
            {
                addr = this.connectionConfig.SerialPortName;
            }
            else if (this.connectionConfig.ConnectionMode == ConnectionMode.NetworkPort)
            {
                addr = this.connectionConfig.NetworkAddress;
            }
            else
            {
                throw new NotSupportedException("Only serial and network port connections are supported.");
            }

            // Counts up to 4 are passed through as given, and 8 and 16 are passed as fixed values.
            // Any other count, such as 6 or 12, is rejected before ModuleTech.Reader.Create is
            // called. The initial region is EU3, and SetRegion can change it later.
            if (antennaCount <= 4)
            {
                reader = ModuleTech.Reader.Create(addr, Region.EU3, antennaCount);
            }
            else if (antennaCount == 8)
            {
                reader = ModuleTech.Reader.Create(addr, Region.EU3, 8);
            }
            else if (antennaCount == 16)
            {
                reader = ModuleTech.Reader.Create(addr, Region.EU3, 16);
            }
            else
            {
                throw new ArgumentException(string.Format("Unsupported antenna count: {0}", antennaCount));
            }

            // A null result from Create becomes an exception rather than a false return.
            if (null == reader)
            {
                throw new Exception("ModuleTech.Reader.Create call failed.");
            }
            // Gen2 is set as the tag operation protocol, which matches the GEN2 read plan that
            // SetReadPlan installs.
            this.reader.ParamSet("TagopProtocol", ModuleTech.TagProtocol.GEN2);
            
            // These three handlers feed TagsReported and GPIStateChanged and log read errors.
            // Close detaches the same three handlers.
            this.reader.TagsRead += Reader_TagsRead;
            this.reader.ReadException += Reader_ReadException;
            this.reader.GpiTrigger += Reader_GpiTrigger;

            // IsConnected must be true before GetCapabilityInternal runs, because that method
            // returns null when not connected.
            this.IsConnected = true;
            // Address is taken from the created reader, not from connectionConfig.
            this.Address = this.reader.Address;

            readerCapability = GetCapabilityInternal();
            if (null == readerCapability)
            {
                // Close removes the subscriptions and disconnects, so a failed capability query
                // leaves the object closed and Open can be called again.
                Close();
                return false;
            }

            // The list is sized from the capability antenna count, which GetConfig relies on when
            // it copies enable flags by index.
            inventoryParams = new InventoryParams(readerCapability.AntennaCount);
            inventoryParams.Antennas.EnableAll();

            //根据反向查询出来的连接的天线号，设置天线启用状态。
            int[] connectedAntennaArray = (int[])reader.ParamGet("ConnectedAntennas");
            // If the reader reports connected ports, only those stay enabled, and an empty array
            // leaves every port enabled. For example, with 4 ports and connected {1, 3}, ports 2
            // and 4 are disabled. If no configured port is connected, SetReadPlan below throws and
            // Open does not return.
            if (connectedAntennaArray.Length > 0)
            {
                for (int i = 0; i < inventoryParams.Antennas.Count; i++)
                {
                    inventoryParams.Antennas[i].IsEnabled = connectedAntennaArray.Contains(inventoryParams.Antennas[i].PortNumber);
                }
            }

            // Sends the fast-read defaults from InventoryParams to the reader.
            this.reader.ParamSet("BackReadOption", inventoryParams.BackReadOption);

            // The read plan is built from the enable flags set above, so this call must come after
            // the connected-antenna step.
            SetReadPlan();

            return true;
        }

        /// <summary>
        /// 关闭连接。
        /// </summary>
        public void Close()
        {
            if (this.IsConnected == false)
            {
                return;
            }
            
            // Reading is stopped first so that ReaderStopped is raised while the reader still
            // exists.
            if(this.IsStarted)
            {
                this.Stop();
            }

            this.reader.TagsRead -= Reader_TagsRead;
            this.reader.ReadException -= Reader_ReadException;
            this.reader.GpiTrigger -= this.Reader_GpiTrigger;
            //关闭底层连接
            this.reader.Disconnect();

            // From here on, methods that test IsConnected return false or null until Open runs
            // again.
            this.reader = null;
            this.IsConnected = false;
        }

        private void Reader_TagsRead(object sender, ModuleTech.Reader.TagsReadEventArgs tagsArgs)
        {
            // Each raw tag is copied into a Tag: TID takes the embedded-data string and Antenna is
            // converted to ushort. The event is raised with the whole batch, even when the batch
            // is empty.
            List<Tag> tagList = new List<Tag>();

            foreach (var t in tagsArgs.Tags)
            {
                Tag tag = new Tag
                {
                    EPC = t.EPCString,
                    TID = t.EMDDataString,
                    RSSI = t.Rssi,
                    Antenna = Convert.ToUInt16(t.Antenna),
                    PhaseAngle = t.Phase,
                    Frequency = t.Frequency,
                    ReadTime = t.Time
                };

                tagList.Add(tag);
            }
            
            if (TagsReported != null)
            {
                TagsReported(this, tagList);
            }
        }

        private void Reader_ReadException(object sender, ModuleTech.Reader.ReadExceptionEventArgs e)
        {
            // Read errors are only written to the console. No event reports them to callers, and
            // IsStarted is left as it was.
            Console.WriteLine(e.ReaderException);
        }

        private void Reader_GpiTrigger(object sender, ModuleTech.Reader.GpiTriggerEventArgs e)
        {
            if (GPIStateChanged != null)
            {
                // One GPIStateChanged event is raised for each pin state in the trigger, in array
                // order.
                for (int i = 0; i < e.GpiStates.Length; i++)
                {
                    this.GPIStateChanged(this, new GPIStatus
                    {
                        Pin = e.GpiStates[i].GpiId,
                        State = e.GpiStates[i].State
                    });
                }
            }
        }

        /// <summary>
        /// 获取读写器描述
        /// </summary>
        /// <returns>读写器描述，如果没有连接读写器则返回null.</returns>
        [Obsolete("Use ReaderCapability instead.")]
        public ReaderCapability GetCapability()
        {
            // Returns the cached value, which is null before the first successful Open.
            return readerCapability;
        }

        public string GetRfModeName(int rfMode)
        {
            // An RF mode missing from profileTypeDict returns an empty string instead of throwing.
            if (profileTypeDict.ContainsKey(rfMode))
            {
                return profileTypeDict[rfMode];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 获取读写器能力描述
        /// </summary>
        /// <returns>读写器描述</returns>
        private ReaderCapability GetCapabilityInternal()
        {
            if (IsConnected != true)
            {
                return null;
            }

            // The hardware version string is stored as FirmwareVersion.
            string firmwareVersion = (string)reader.ParamGet("HardwareVersion");
            string softwareVersion = (string)this.reader.ParamGet("SoftwareVersion");
            string serialNumber = GetSerialNumber();
            // The new object is also stored in the field, so ReaderCapability is already set when
            // Open assigns the return value. Model name and model number share the same
            // board/module text. GPI and GPO counts are fixed at 4, and RfModes lists every key of
            // profileTypeDict.
            readerCapability = new ReaderCapability
            {
                FirmwareVersion = firmwareVersion,
                SoftwareVersion = softwareVersion,
                SerialNumber = serialNumber,
                ModelName = string.Format("{0}/{1}", reader.HwDetails.board, reader.HwDetails.module),
                ModelNumber = string.Format("{0}/{1}", reader.HwDetails.board, reader.HwDetails.module),
                AntennaCount = this.antennaCount,
                RfModes = profileTypeDict.Keys.ToList(),
                GpiCount = 4,
                GpoCount = 4,
                TxPowers = new List<double>(),
                BuzzerSupported = false,
                CheckAntennaSupported = false
            };

            // Power limits come in hundredths of dBm and are truncated by integer division. For
            // example, limits of 500 and 3300 give TxPowers 5 through 33 in 1 dBm steps, which is
            // the only set of values SetPower accepts.
            int maxReadPower = (int)reader.ParamGet("RfPowerMax") / 100;
            int minReadPower = (int)reader.ParamGet("RfPowerMin") / 100;
            for (var m = minReadPower; m <= maxReadPower; m++)
            {
                readerCapability.TxPowers.Add(m);
            }

            //如果是M系列随机增频读写器，则设置为自适应频段。
            if (reader.HwDetails.module == ModuleTech.Reader.Module_Type.TYPE_M6E
                || reader.HwDetails.module == ModuleTech.Reader.Module_Type.TYPE_M6E_PRC
                || reader.HwDetails.module == ModuleTech.Reader.Module_Type.TYPE_M6E_MICRO
                || reader.HwDetails.module == ModuleTech.Reader.Module_Type.TYPE_M6E_TM_MICRO)
            {
                // For the listed module types, building the capability also changes the reader's
                // frequency hopping mode as a side effect.
                reader.ParamSet("HopFrequencyMode", 1);
            }

            return readerCapability;
        }

        private string GetSerialNumber()
        {
            string serialNumber = "";
            // Both branches below leave a buffer that is then read at indices 0 through 11.
            byte[] serial_buf = new byte[12];

            ModuleTech.Reader.MaindBoard_Type type=this.reader.HwDetails.board; 
            // These board types return the details through ParamGet. Other boards are sent a fixed
            // raw command frame with a 1000 timeout argument, and 12 bytes are copied from offset
            // 5 of the reply.
            if (type == ModuleTech.Reader.MaindBoard_Type.TYPE_M3E ||
                type == ModuleTech.Reader.MaindBoard_Type.TYPE_TMR ||
                type == ModuleTech.Reader.MaindBoard_Type.TYPE_TMMR ||
                type == ModuleTech.Reader.MaindBoard_Type.TYPE_TMUR)
            {
                serial_buf = (byte[])this.reader.ParamGet("ReaderDetails");
            }
            else
            {
                byte[] response = this.reader.SendandRev(new byte[] { 0xFF, 0x02, 0x10, 0x00, 0x00, 0xF0, 0x93 }, 1000);
                Array.Copy(response, 5, serial_buf, 0, 12);
            }

            // When bytes 0 to 2 are zero, five selected bytes are written as two hex digits each,
            // giving 10 characters. Otherwise bytes 2 through 11 are written with "X" and no
            // padding, so 0x0A becomes "A" and 0x1F becomes "1F", and the length varies.
            if (serial_buf[0] == 0 && serial_buf[1] == 0 && serial_buf[2] == 0)
            {
                serialNumber += serial_buf[3].ToString("X2");
                serialNumber += serial_buf[6].ToString("X2");
                serialNumber += serial_buf[7].ToString("X2");
                serialNumber += serial_buf[10].ToString("X2");
                serialNumber += serial_buf[11].ToString("X2");
            }
            else
            {
                for (int i = 2; i <= 11; i++)
                {
                    serialNumber += serial_buf[i].ToString("X");
                }
            }

            return serialNumber;
        }

        public IReaderConfig GetConfig()
        {
            if(IsConnected != true)
            {
                return null;
            }

            // The antennas start disabled at 30 dBm and then take their enable flags by index from
            // inventoryParams. Both lists were sized from readerCapability.AntennaCount, so the
            // indices line up.
            var silionConfig = new SilionReaderConfig(readerCapability.AntennaCount);
            silionConfig.DisableAllAntennas();
            for (int i = 0; i < silionConfig.Antennas.Count; i++)
            {
                silionConfig.Antennas[i].IsEnabled = inventoryParams.Antennas[i].IsEnabled;
            }

            //获取盘存参数
            silionConfig.ReadTID = inventoryParams.BackReadOption.FRTMetadata.IsEmdData;

            //获取快速盘存参数
            silionConfig.IsFastRead = inventoryParams.BackReadOption.IsFastRead;
            // Fast-read values come from the cached InventoryParams rather than from a query to
            // the reader.
            silionConfig.ReadDuration = inventoryParams.BackReadOption.ReadDuration;
            // ReadInterval is cast to int to fill SleepDuration.
            silionConfig.SleepDuration = (int)inventoryParams.BackReadOption.ReadInterval;
            silionConfig.QuickModeType = inventoryParams.QuickModeType;

            // Session, Q value, target and tag encoding are queried from the reader at call time
            // and cast through their enum types to int.
            silionConfig.Session = (int)((Gen2.Session)this.reader.ParamGet("Gen2Session"));

            silionConfig.Qvalue = (int)this.reader.ParamGet("Gen2Qvalue");

            silionConfig.Target = (int)((Gen2.Target)this.reader.ParamGet("Gen2Target"));
            
            //标签Profile
            silionConfig.RfMode = (int)this.reader.ParamGet("gen2tagEncoding");

            // Powers arrive in hundredths of dBm, so a ReadPower of 3000 gives 30.0 dBm. Entries
            // whose AntId matches no configured port are ignored, and ports missing from the array
            // keep the 30 dBm default.
            ModuleTech.AntPower[] aps = (ModuleTech.AntPower[])this.reader.ParamGet("AntPowerConf");
            foreach (var pwr in aps)
            {
                var ap = silionConfig.Antennas?.FirstOrDefault(x => x.PortNumber == pwr.AntId);

                if (ap != null)
                {
                    ap.TxPowerInDbm = pwr.ReadPower / 100.0;
                    ap.WritePowerInDbm = pwr.WritePower / 100.0;
                }
            }

            return silionConfig;
        }
        /// <summary>
        /// 设置盘存计划
        /// </summary>
        /// <returns>成功返回true,失败返回false</returns>
        public bool SetReadPlan()
        {
            if (IsConnected != true)
            {
                return false;
            }

            // Collects the port numbers of the enabled antennas in list order.
            List<int> enableAntennas = new List<int>();
            foreach (var ant in inventoryParams.Antennas)
            {
                if (ant.IsEnabled)
                {
                    enableAntennas.Add(ant.PortNumber);
                }
            }

            // An empty plan is refused with an exception rather than a false return.
            if (enableAntennas.Count == 0)
            {
                throw new Exception("No antenna enabled!");
            }

            // This weight is passed with the single plan built below.
            const int readPlanWeight = 30;

            var readPlans = new List<SimpleReadPlan>();
            readPlans.Add(new SimpleReadPlan(TagProtocol.GEN2, enableAntennas.ToArray(), readPlanWeight));

            // Only one plan is added above, so the SimpleReadPlan branch is the one taken.
            // MultiReadPlan would apply only when several plans are present.
            if (readPlans.Count > 1)
            {
                this.reader.ParamSet("ReadPlan", new MultiReadPlan(readPlans.ToArray()));
            }
            else
            {
                this.reader.ParamSet("ReadPlan", readPlans[0]);
            }

            return true;
        }

        public bool SetConfig(string jsonConfig)
        {
            // Empty text fails before parsing, and a JSON null also yields a null config and a
            // false result.
            if(string.IsNullOrEmpty(jsonConfig))
            {
                return false;
            }

            IReaderConfig config = DeserializeConfig(jsonConfig);
            if(config == null)
            {
                return false;
            }

            // Hands the parsed config to the IReaderConfig overload.
            return SetConfig(config);
        }
        /// <summary>
        /// 设置射频(发射)功率,设置所有天线的读写功率
        /// </summary>
        /// <param name="txPower">要设置的功率(单位:dBm).</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool SetPower(double txPower)
        {
            if (IsConnected != true)
            {
                return false;
            }

            // Only whole values listed in TxPowers pass. For example, with a 5 to 33 range, 30 is
            // accepted while 30.5 or 40 throws.
            if (readerCapability.TxPowers.Contains(txPower) == false)
            {
                throw new ArgumentException("", "txPower");
            }

            // Builds one entry for each port from 1 to AntennaCount, with read and write power
            // both in hundredths of dBm, so 30 dBm becomes 3000.
            List<AntPower> allAntPower = new List<AntPower>();
            for (int i = 0; i < readerCapability.AntennaCount; i++)
            {
                AntPower ap = new AntPower();
                ap.AntId = (byte)(i + 1);
                ap.ReadPower = Convert.ToUInt16(txPower * 100);
                ap.WritePower = Convert.ToUInt16(txPower * 100);

                allAntPower.Add(ap);
            }

            // Replaces the reader's power table in a single call, and GetConfig reads the same
            // table back.
            reader.ParamSet("AntPowerConf", allAntPower.ToArray());

            return true;
        }

        /// <summary>
        /// 设置GPI触发
        /// </summary>
        /// <param name="isEnabled">是否开启GPI触发</param>
        /// <param name="pin">GPI编号(从1开始)，开启时有效</param>
        /// <returns>成功返回true,失败返回false.</returns>
        public bool SetGPITrigger(bool isEnabled, int pin)
        {
            if (IsConnected != true)
            {
                return false;
            }
            if (isEnabled)
            {
                // Pins are 1-based and limited to GpiCount, which is fixed at 4.
                if (pin < 1 || pin > readerCapability.GpiCount)
                {
                    throw new ArgumentOutOfRangeException("pin");
                }

                // Both trigger state arrays first mark every GPI true, then Trigger2State sets the
                // chosen pin to false. For example, pin 2 changes only Trigger2State[1].
                GPITrigger gpiTrigger = new GPITrigger();
                gpiTrigger.Trigger1State = new ModuleTech.GPIState[readerCapability.GpiCount];
                gpiTrigger.Trigger2State = new ModuleTech.GPIState[readerCapability.GpiCount];
                gpiTrigger.TriggerType = ModuleTech.GPITriggerType.GPI_TRIGGER_BACKREAD_START_STOP;
                for (int i = 0; i < readerCapability.GpiCount; i++)
                {
                    gpiTrigger.Trigger1State[i] = new ModuleTech.GPIState(i + 1, true);
                    gpiTrigger.Trigger2State[i] = new ModuleTech.GPIState(i + 1, true);
                }
                gpiTrigger.Trigger2State[pin - 1].State = false;

                this.reader.ParamSet("BackReadGPITrigger", gpiTrigger);
            }
            else
            {
                reader.ParamSet("BackReadGPITrigger", null);
            }
            return true;
        }

        public IReaderConfig DeserializeConfig(string jsonConfig)
        {
            if (string.IsNullOrEmpty(jsonConfig))
            {
                return null;
            }

            // Json.NET builds the object with the parameterless constructor, so properties missing
            // from the JSON keep its defaults, such as Session 1 and ReadDuration 200. Antennas
            // stays an empty list when the JSON omits it.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SilionReaderConfig>(jsonConfig);
        }

        /// <summary>
        /// 开启盘存
        /// </summary>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Start()
        {
            if (this.IsConnected != true)
            {
                return false;
            }

            // A second Start while running returns false, whereas Stop on a stopped reader returns
            // true.
            if (this.IsStarted)
            {
                return false;
            }

            // IsStarted is set only after StartReading returns, so an exception from StartReading
            // leaves the state unchanged.
            this.reader.StartReading();

            this.IsStarted = true;

            // ReaderStarted fires after IsStarted is true, so handlers already see the started
            // state.
            if (null != this.ReaderStarted)
            {
                this.ReaderStarted(this);
            }

            return true;
        }

        /// <summary>
        /// 停止盘存
        /// </summary>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool Stop()
        {
            if (this.IsConnected != true)
            {
                return false;
            }

            if (this.IsStarted == false)
            {
                return true;
            }

            // As with Start, IsStarted changes only after StopReading returns, and ReaderStopped
            // fires after the change.
            this.reader.StopReading();

            this.IsStarted = false;

            if (null != this.ReaderStopped)
            {
                this.ReaderStopped(this);
            }

            return true;
        }

        /// <summary>
        /// 设置标签返回监听器, 返回所有的标签。
        /// </summary>
        /// <param name="milliseconds">盘存持续时间，单位毫秒</param>
        /// <returns>盘存到的标签</returns>
        public List<Tag> Inventory(int milliseconds)
        {
            // Inventory reads for the given number of milliseconds and returns the mapped tags
            // directly, without raising TagsReported.
            if (this.IsConnected != true)
            {
                return null;
            }

            List<Tag> tagList = new List<Tag>();
            // Each raw tag maps to the same Tag fields as in Reader_TagsRead.
            foreach (var t in this.reader.Read(milliseconds))
            {
                Tag tag = new Tag
                {
                    EPC = t.EPCString,
                    TID = t.EMDDataString,
                    RSSI = t.Rssi,
                    Antenna = Convert.ToUInt16(t.Antenna),
                    PhaseAngle = t.Phase,
                    Frequency = t.Frequency,
                    ReadTime = t.Time
                };

                tagList.Add(tag);
            }

            return tagList;
        }

        /// <summary>
        /// 获取所有的GPI状态
        /// </summary>
        /// <returns>所有的GPI状态，失败返回null</returns>
        public List<GPIStatus> GetGPIs()
        {
            if (IsConnected != true)
            {
                return null;
            }

            // A null result from the reader is passed on as null.
            var gpis = reader.GPIGet();
            if (gpis == null)
            {
                return null;
            }

            List<GPIStatus> gpiStatusList = new List<GPIStatus>();
            foreach (var gpi in gpis)
            {
                gpiStatusList.Add(new GPIStatus
                {
                    Pin = gpi.GpiId,
                    State = gpi.State
                });
            }

            return gpiStatusList;
        }

        /// <summary>
        /// 获取指定编号的GPI状态
        /// </summary>
        /// <param name="pin">GPI编号(编号是从1开始).可以通过GPICount属性查看GPI总数.</param>
        /// <returns>GPI状态</returns>
        public GPIStatus GetGPI(int pin)
        {
            if (IsConnected != true)
            {
                return null;
            }

            // Pins are 1-based and limited to GpiCount, so only 1 to 4 pass.
            if (pin < 1 || pin > readerCapability.GpiCount)
            {
                throw new ArgumentOutOfRangeException("pin");
            }

            // The single pin is queried from the reader at call time, not taken from cached
            // events.
            return new GPIStatus()
            {
                Pin = pin,
                State = reader.GPIGet(pin)
            };
        }

        /// <summary>
        /// 设置指定编号的GPO状态
        /// </summary>
        /// <param name="pin">GPO编号(编号是从1开始).可以通过GPOCount属性查看GPO总数.</param>
        /// <param name="state">True表示高电平，False表示低电平</param>
        /// <returns>成功返回true,失败返回false.</returns>
        public bool SetGPO(int pin, bool state)
        {
            if (IsConnected != true)
            {
                return false;
            }

            // Pins run from 1 to GpoCount, which is fixed at 4.
            if (pin < 1 || pin > readerCapability.GpoCount)
            {
                throw new ArgumentOutOfRangeException("pin");
            }

            reader.GPOSet(pin, state);
            return true;
        }

        /// <summary>
        /// 设置频率区域
        /// </summary>
        /// <param name="region">频率区域枚举类型</param>
        public void SetRegion(Region region)
        {
            // This method does not test IsConnected, and reader is only set between a successful
            // Open and Close, so call it only in that window.
            reader.ParamSet("Region", region);
        }
        #endregion //公开的方法

        #region 内部字段和方法
        /// <summary>
        /// Set once by the constructor and read by Open to choose the address.
        /// </summary>
        private ConnectionConfig connectionConfig = null;
        /// <summary>
        /// Created by Open and set back to null by Close.
        /// </summary>
        private ModuleTech.Reader reader = null;
        /// <summary>
        /// Filled by GetCapabilityInternal during Open, and read for the antenna count, power list
        /// and GPI/GPO limits.
        /// </summary>
        private ReaderCapability readerCapability = null;

        /// <summary>
        /// 盘存参数
        /// </summary>
        private InventoryParams inventoryParams = null;

        /// <summary>
        /// 天线数量,默认4个
        /// </summary>
        private int antennaCount = 4;

        #endregion //内部字段和方法

        /// <summary>
        /// Profile数字到Profile类型字符串名称的映射
        /// </summary>
        private static readonly Dictionary<int, string> profileTypeDict = new Dictionary<int, string>
        {
            //ISO18000
            {0, "FM0"},
            {1, "M2"},
            {2, "M4"},
            {3, "M8"},

            //EPC GEN=2
            {16, "Profile0"},
            {17, "Profile1"},
            {18, "Profile2"},
            {19, "Profile3"},
            {20, "Profile4"},
            {21, "Profile5"},

            //en302_208 1.2
            { 101, "RF_MODE_1" },
            { 103, "RF_MODE_3" },
            { 105, "RF_MODE_5" },
            { 107, "RF_MODE_7" },
            { 111, "RF_MODE_11" },
            { 112, "RF_MODE_12" },
            { 113, "RF_MODE_13" },
            { 115, "RF_MODE_15" },

            //en302_208 1.3
            { 203, "RF_MODE_103" },

            //RF_300_220 1.2
            { 220, "RF_MODE_120" },

            //402.2MHz ~ 405.0MHz
            { 45, "RF_MODE_345" }
        };
    }
}
