namespace Milanix.Reader
{
    /// <summary>
    /// 读写器设置
    /// </summary>
    public interface IReaderConfig
    {
    }
}
