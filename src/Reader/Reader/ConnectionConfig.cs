namespace Milanix.Reader
{
    /// <summary>
    /// 连接方式
    /// </summary>
    public enum ConnectionMode
    {
        SerialPort,
        NetworkPort
    }

    /// <summary>
    /// 读写器连接信息
    /// </summary>
    public class ConnectionConfig
    {
        /// <summary>
        /// 连接方式
        /// </summary>
        public ConnectionMode ConnectionMode { get; set; }

        /// <summary>
        /// 串口名称(串口连接时有效)
        /// </summary>
        public string SerialPortName { get; set; }

        /// <summary>
        /// 网络地址(网口连接时有效)
        /// </summary>
        public string NetworkAddress { get; set; }

        /// <summary>
        /// 驱动参数，第一个参数是天线数
        /// </summary>
        public object[] Args { get; set; }
    }
}
