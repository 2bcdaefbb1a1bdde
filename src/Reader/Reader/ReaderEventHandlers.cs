using System.Collections.Generic;

namespace Milanix.Reader
{
    /// <summary>
    /// 返回标签事件的处理方法
    /// </summary>
    public delegate void TagsReportedEventHandler(object sender, List<Tag> tags);

    /// <summary>
    /// 开始盘点事件的处理方法
    /// </summary>
    public delegate void ReaderStartedEvnetHandler(object sender);

    /// <summary>
    /// 停止盘点事件的处理方法
    /// </summary>
    public delegate void ReaderStoppedEventHandler(object sender);

    /// <summary>
    /// GPI状态改变事件的处理方法
    /// </summary>
    public delegate void GPIStateChangedEventHandler(object sender, GPIStatus status);
}
