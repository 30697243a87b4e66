// Stand-in for the NovelMedicalStation host's activity framework
// (NovelGeneralCreatorNS, NovelGeneralActivity): what the host hands a plug-in to build on.
using NovelBusInterface;

namespace NovelGeneralCreatorNS
{
    /// <summary>
    /// 插件的活件工厂，宿主通过 DllMain.CreateGFCreator() 取得
    /// </summary>
    public interface INovelGeneralCreator
    {
        string[] GFClassList { get; set; }

        object CreateObject(string strClassName);
    }
}

namespace NovelGeneralActivity
{
    /// <summary>
    /// 活件向宿主发送总线消息的通道，由宿主设置
    /// </summary>
    public interface INovelGeneralActivityNotify
    {
        void OnSendBusMessage(string messageID, BusMessage message, object sender);
    }

    /// <summary>
    /// 宿主的活件基类
    /// </summary>
    public abstract class NovelGeneralActivity
    {
        public abstract string ActivityName { get; }

        public INovelGeneralActivityNotify ActivityNotify { get; set; }

        /// <summary>
        /// 初始化，0 表示就绪
        /// </summary>
        public virtual int Init()
        {
            return 0;
        }

        /// <summary>
        /// 宿主把总线消息交给活件
        /// </summary>
        public virtual void OnReceiveBusMessage(string messageID, BusMessage message)
        {
        }
    }
}
