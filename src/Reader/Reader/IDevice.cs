namespace Milanix.Device
{
    /// <summary>
    /// 设备
    /// </summary>
    public interface IDevice
    {
    }
}
