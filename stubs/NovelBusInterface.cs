// Stand-in for the NovelMedicalStation host's NovelBusInterface library:
// the message that the host's bus hands to an activity and takes from it.
namespace NovelBusInterface
{
    public class BusMessage
    {
        public string sMessageID;
        public string sSourceNodeName;
        public string sFromNodeName;
        /// <summary>
        /// 消息体（protobuf 序列化后的字节）
        /// </summary>
        public byte[] pData;
        public int nDataLen;
    }
}
