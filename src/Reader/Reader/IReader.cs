namespace Milanix.Reader
{
    /// <summary>
    /// 读写器驱动
    /// </summary>
    public interface IReader
    {
    }
}
