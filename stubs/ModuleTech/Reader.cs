// Stand-in for Silion's ModuleTech SDK and a reader, written from the driver's calls, not the vendor's code.
// The reader is a text file, named by the address that Create takes; reader.txt beside this file shows
// its format. The file is read again at each operation, so a person can edit it while a program runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ModuleTech
{
    /// <summary>
    /// 读写器(替身)：读写器是一个文本文件
    /// </summary>
    public class Reader
    {
        #region 嵌套类型

        /// <summary>
        /// 主板类型(TYPE_OTHER代表其他主板)
        /// </summary>
        public enum MaindBoard_Type
        {
            TYPE_M3E,
            TYPE_TMR,
            TYPE_TMMR,
            TYPE_TMUR,
            TYPE_OTHER
        }

        /// <summary>
        /// 模块类型(TYPE_OTHER代表其他模块)
        /// </summary>
        public enum Module_Type
        {
            TYPE_M6E,
            TYPE_M6E_PRC,
            TYPE_M6E_MICRO,
            TYPE_M6E_TM_MICRO,
            TYPE_OTHER
        }

        /// <summary>
        /// 硬件信息
        /// </summary>
        public class HardwareDetails
        {
            public MaindBoard_Type board;
            public Module_Type module;
        }

        /// <summary>
        /// 后台盘存读到标签的事件参数
        /// </summary>
        public class TagsReadEventArgs : EventArgs
        {
            public TagsReadEventArgs(TagReadData[] tags)
            {
                this.Tags = tags;
            }

            public TagReadData[] Tags { get; private set; }
        }

        /// <summary>
        /// 后台盘存出错的事件参数
        /// </summary>
        public class ReadExceptionEventArgs : EventArgs
        {
            public ReadExceptionEventArgs(Exception readerException)
            {
                this.ReaderException = readerException;
            }

            public Exception ReaderException { get; private set; }
        }

        /// <summary>
        /// GPI电平改变的事件参数，包含所有GPI的状态
        /// </summary>
        public class GpiTriggerEventArgs : EventArgs
        {
            public GpiTriggerEventArgs(GPIState[] gpiStates)
            {
                this.GpiStates = gpiStates;
            }

            public GPIState[] GpiStates { get; private set; }
        }

        #endregion

        #region 公开的属性和事件

        /// <summary>
        /// 读写器地址(读写器文件的路径)
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// 硬件信息，取自读写器文件的board和module行
        /// </summary>
        public HardwareDetails HwDetails
        {
            get
            {
                return new HardwareDetails
                {
                    board = (MaindBoard_Type)(this.Item("board", x => Enum.Parse<MaindBoard_Type>(x[1])) ?? default(MaindBoard_Type)),
                    module = (Module_Type)(this.Item("module", x => Enum.Parse<Module_Type>(x[1])) ?? default(Module_Type))
                };
            }
        }

        public event EventHandler<TagsReadEventArgs> TagsRead;

        public event EventHandler<ReadExceptionEventArgs> ReadException;

        public event EventHandler<GpiTriggerEventArgs> GpiTrigger;

        #endregion

        #region 公开的方法

        /// <summary>
        /// 连接读写器
        /// </summary>
        /// <param name="address">读写器文件的路径(串口名或网络地址)</param>
        /// <param name="region">频率区域</param>
        /// <param name="antennaCount">天线数</param>
        /// <returns>读写器；没有这个文件时返回null</returns>
        public static Reader Create(string address, Region region, int antennaCount)
        {
            if (File.Exists(address) == false)
            {
                return null;
            }

            return new Reader(address, antennaCount);
        }

        /// <summary>
        /// 保存参数，value为null时清除
        /// </summary>
        public void ParamSet(string key, object value)
        {
            lock (this.parameters)
            {
                if (value == null)
                {
                    this.parameters.Remove(key);
                }
                else
                {
                    this.parameters[key] = value;
                }
            }
        }

        /// <summary>
        /// 读取参数：保存过的值，否则是读写器文件中的值，都没有时返回null
        /// </summary>
        public object ParamGet(string key)
        {
            lock (this.parameters)
            {
                object value;
                if (this.parameters.TryGetValue(key, out value))
                {
                    return value;
                }
            }

            switch (key)
            {
                case "ReaderDetails":
                    return this.Item("serial", x => Convert.FromHexString(x[1]));
                case "HardwareVersion":
                    return this.Item("hardware", x => x[1]);
                case "SoftwareVersion":
                    return this.Item("software", x => x[1]);
                case "RfPowerMin":
                    return this.Item("power", x => int.Parse(x[1]));
                case "RfPowerMax":
                    return this.Item("power", x => int.Parse(x[2]));
                case "ConnectedAntennas":
                    return this.Item("connected", x => x.Skip(1).Select(int.Parse).ToArray());
                default:
                    return null;
            }
        }

        /// <summary>
        /// 发送一帧命令并返回应答。只认识读序列号的命令，应答的第5到16字节是序列号
        /// </summary>
        public byte[] SendandRev(byte[] frame, int timeout)
        {
            if (frame.SequenceEqual(SerialNumberFrame) == false)
            {
                throw new NotSupportedException("Unknown frame: " + BitConverter.ToString(frame));
            }

            byte[] serial = (byte[])this.Item("serial", x => Convert.FromHexString(x[1]));
            return new byte[] { 0xFF, (byte)serial.Length, frame[2], 0x00, 0x00 }.Concat(serial).ToArray();
        }

        /// <summary>
        /// 盘存：等待timeout毫秒，返回盘存计划中的天线上的标签
        /// </summary>
        public TagReadData[] Read(int timeout)
        {
            Thread.Sleep(timeout);

            object plan = this.ParamGet("ReadPlan");
            int[] antennas = (plan as MultiReadPlan)?.Antennas ?? (plan as SimpleReadPlan)?.Antennas ?? new int[0];
            BackReadOption option = this.ParamGet("BackReadOption") as BackReadOption;
            bool readTid = option != null && option.FRTMetadata != null && option.FRTMetadata.IsEmdData;

            return this.ReadItems()
                .Where(x => x[0] == "tag" && antennas.Contains(int.Parse(x[3])))
                .Select(x => new TagReadData
                {
                    EPCString = x[1],
                    EMDDataString = readTid ? x[2] : "",
                    Antenna = int.Parse(x[3]),
                    Rssi = int.Parse(x[4]),
                    Phase = int.Parse(x[5]),
                    Frequency = int.Parse(x[6]),
                    Time = DateTime.Now
                })
                .ToArray();
        }

        /// <summary>
        /// 开始后台盘存：每次按BackReadOption盘存后触发TagsRead
        /// </summary>
        public void StartReading()
        {
            lock (this.parameters)
            {
                if (this.reading != null)
                {
                    return;
                }

                CancellationToken stop = (this.reading = new CancellationTokenSource()).Token;
                this.readThread = new Thread(() => this.ReadInBackground(stop)) { IsBackground = true };
                this.readThread.Start();
            }
        }

        /// <summary>
        /// 停止后台盘存，返回后不再触发TagsRead
        /// </summary>
        public void StopReading()
        {
            Thread thread;
            lock (this.parameters)
            {
                if (this.reading == null)
                {
                    return;
                }

                this.reading.Cancel();
                this.reading = null;
                thread = this.readThread;
            }

            if (thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        /// <summary>
        /// 断开连接：停止GPI监视和后台盘存
        /// </summary>
        public void Disconnect()
        {
            this.connection.Cancel();
            if (this.gpiThread != Thread.CurrentThread)
            {
                this.gpiThread.Join();
            }

            this.StopReading();
        }

        /// <summary>
        /// 读取所有GPI的电平
        /// </summary>
        public GPIState[] GPIGet()
        {
            List<string[]> items = this.ReadItems();
            GPIState[] states = new GPIState[GpiCount];
            for (int i = 0; i < GpiCount; i++)
            {
                string pin = (i + 1).ToString();
                states[i] = new GPIState(i + 1, items.Any(x => x[0] == "gpi" && x[1] == pin && x[2] == "1"));
            }

            return states;
        }

        /// <summary>
        /// 读取一个GPI的电平
        /// </summary>
        public bool GPIGet(int pin)
        {
            return this.GPIGet()[pin - 1].State;
        }

        /// <summary>
        /// 设置一个GPO：改写(或添加)读写器文件中这个GPO的行
        /// </summary>
        public void GPOSet(int pin, bool state)
        {
            lock (FileLock)
            {
                List<string> lines = File.ReadAllLines(this.Address).ToList();
                int index = lines.FindIndex(x => Words(x).Take(2).SequenceEqual(new[] { "gpo", pin.ToString() }));
                string line = string.Format("gpo {0} {1}", pin, state ? 1 : 0);
                if (index < 0)
                {
                    lines.Add(line);
                }
                else
                {
                    lines[index] = line;
                }

                File.WriteAllLines(this.Address, lines);
            }
        }

        #endregion

        #region 内部字段和方法

        private const int GpiCount = 4;
        private static readonly byte[] SerialNumberFrame = { 0xFF, 0x02, 0x10, 0x00, 0x00, 0xF0, 0x93 };
        private static readonly object FileLock = new object();

        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly CancellationTokenSource connection = new CancellationTokenSource();
        private readonly Thread gpiThread;
        private CancellationTokenSource reading;
        private Thread readThread;

        private Reader(string address, int antennaCount)
        {
            this.Address = address;
            this.parameters["Gen2Session"] = Gen2.Session.Session1;
            this.parameters["Gen2Qvalue"] = -1;
            this.parameters["Gen2Target"] = Gen2.Target.A;
            this.parameters["gen2tagEncoding"] = 1;

            ushort maxPower = Convert.ToUInt16(this.ParamGet("RfPowerMax") ?? 0);
            AntPower[] powers = new AntPower[antennaCount];
            for (int i = 0; i < antennaCount; i++)
            {
                powers[i] = new AntPower { AntId = (byte)(i + 1), ReadPower = maxPower, WritePower = maxPower };
            }
            this.parameters["AntPowerConf"] = powers;

            bool[] levels = this.GPIGet().Select(x => x.State).ToArray();
            this.gpiThread = new Thread(() => this.WatchGpis(levels)) { IsBackground = true };
            this.gpiThread.Start();
        }

        /// <summary>
        /// 后台盘存线程
        /// </summary>
        private void ReadInBackground(CancellationToken stop)
        {
            while (stop.IsCancellationRequested == false)
            {
                uint interval = 0;
                try
                {
                    BackReadOption option = (BackReadOption)this.ParamGet("BackReadOption");
                    interval = option.ReadInterval;
                    TagReadData[] tags = this.Read(option.ReadDuration);
                    if (stop.IsCancellationRequested == false && this.TagsRead != null)
                    {
                        this.TagsRead(this, new TagsReadEventArgs(tags));
                    }
                }
                catch (Exception e)
                {
                    if (this.ReadException != null)
                    {
                        this.ReadException(this, new ReadExceptionEventArgs(e));
                    }
                }

                stop.WaitHandle.WaitOne((int)interval);
            }
        }

        /// <summary>
        /// 连接期间每100毫秒查看GPI电平，改变时执行GPI触发并触发GpiTrigger
        /// </summary>
        private void WatchGpis(bool[] levels)
        {
            while (this.connection.Token.WaitHandle.WaitOne(100) == false)
            {
                GPIState[] states;
                try
                {
                    states = this.GPIGet();
                }
                catch (IOException)
                {
                    continue;
                }

                bool[] newLevels = states.Select(x => x.State).ToArray();
                if (newLevels.SequenceEqual(levels))
                {
                    continue;
                }
                levels = newLevels;

                GPITrigger trigger = this.ParamGet("BackReadGPITrigger") as GPITrigger;
                if (trigger != null && levels.SequenceEqual(trigger.Trigger1State.Select(x => x.State)))
                {
                    this.StartReading();
                }
                else if (trigger != null && levels.SequenceEqual(trigger.Trigger2State.Select(x => x.State)))
                {
                    this.StopReading();
                }

                if (this.GpiTrigger != null)
                {
                    this.GpiTrigger(this, new GpiTriggerEventArgs(states));
                }
            }
        }

        /// <summary>
        /// 读写器文件中名为name的第一行，用parse转换；没有这一行时返回null
        /// </summary>
        private object Item(string name, Func<string[], object> parse)
        {
            string[] item = this.ReadItems().FirstOrDefault(x => x[0] == name);
            return item == null ? null : parse(item);
        }

        /// <summary>
        /// 读取读写器文件，每行拆成单词，略去注释和空行
        /// </summary>
        private List<string[]> ReadItems()
        {
            string[] lines;
            lock (FileLock)
            {
                lines = File.ReadAllLines(this.Address);
            }

            return lines.Select(Words).Where(x => x.Length > 0).ToList();
        }

        private static string[] Words(string line)
        {
            return line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion
    }
}
