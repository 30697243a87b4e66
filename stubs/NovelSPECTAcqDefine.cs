// Stand-in for the NovelMedicalStation host's NovelSPECTAcqDefine library:
// the acquisition enums that go with the bus messages of NovelBusMessages.proto.
namespace NovelSPECTAcqDefine
{
    /// <summary>
    /// 采集状态
    /// </summary>
    public enum eNovelAcqState
    {
        State_Ready = 0,
    }

    /// <summary>
    /// 运动轴
    /// </summary>
    public enum MotionAxis
    {
        TableVertical1,
        TableVertical2,
        TableUp,
        TableDown,
        SPECT1X,
        SPECT1Y,
        SPECT2X,
        SPECT2Y,
        SPECT1A,
        SPECT2A,
        SPECTRotation,
        SPECTMotion,
    }

    public sealed partial class AxisRealTimeInfo
    {
        /// <summary>
        /// 运动轴，存于消息的 nAxis 字段
        /// </summary>
        public MotionAxis EAxis
        {
            get { return (MotionAxis)NAxis; }
            set { NAxis = (int)value; }
        }
    }
}
