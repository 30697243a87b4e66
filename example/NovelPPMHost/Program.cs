/*
 * Runs a PPM activity outside its station host: the first class the plug-in creator lists is
 * built, given a console notifier, initialized, and its scan widget is shown in a WPF window.
 * DeliverMessages then feeds it sample bus messages, each serialized by Deliver and passed to
 * OnReceiveBusMessage. ActivityNotify is set before Init, and the widget is read only after Init
 * returns 0.
 */
using Google.Protobuf;
using NovelBusInterface;
using NovelGeneralCreatorNS;
using NovelGeneralFactoryNS;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;
using System;
using System.Threading;
using System.Windows;

namespace NovelPPMHost
{
    /// <summary>
    /// 示例宿主：代替 NovelMedicalStation 加载 PPM 活件，显示其界面，并在后台线程投递总线消息
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 把活件发出的消息写到控制台
        /// </summary>
        private class ConsoleNotify : NovelGeneralActivity.INovelGeneralActivityNotify
        {
            public void OnSendBusMessage(string messageID, BusMessage message, object sender)
            {
                Console.WriteLine("{0} ({1} bytes)", messageID, message.nDataLen);
            }
        }

        [STAThread]
        public static int Main()
        {
            Application app = new Application();

            INovelGeneralCreator creator = new DllMain().CreateGFCreator();
            // An empty GFClassList throws here, and an object that is not an activity fails the
            // cast.
            NovelGeneralActivity.NovelGeneralActivity activity = (NovelGeneralActivity.NovelGeneralActivity)creator.CreateObject(creator.GFClassList[0]);
            activity.ActivityNotify = new ConsoleNotify();
            int iRes = activity.Init();
            // A nonzero result becomes the process exit code and no window opens.
            if (iRes != 0)
            {
                Console.WriteLine("Init failed: {0}", iRes);
                return iRes;
            }

            Window window = new Window();
            window.Title = activity.ActivityName;
            window.Content = ((NovelSPECTPPMGeneralActivity)activity).SPECTScanWidget;
            // Started on Loaded, so the window is up and its dispatcher is running before the
            // first message arrives; as a background thread it does not keep the process alive
            // after the window closes.
            window.Loaded += (s, e) => new Thread(() => DeliverMessages(activity)) { IsBackground = true }.Start();
            return app.Run(window);
        }

        //如总线一样，在后台线程投递活件处理的每种消息
        private static void DeliverMessages(NovelGeneralActivity.NovelGeneralActivity activity)
        {
            DetRealTimeInfo detector = new DetRealTimeInfo();
            detector.MapAcquiringGammaCount.Add(0, 120000);
            detector.MapAcquiringGammaCount.Add(1, 45000);
            CommonRealTimeImage image = new CommonRealTimeImage();
            image.VecImageInfo.Add(detector);
            Deliver(activity, "Detector_RealTimeImage_Event", image);

            Deliver(activity, "AcqManager_StateChg_Event", new CommonStateChg { NCurrState = (int)eNovelAcqState.State_Ready });
            Deliver(activity, "AcqManager_RealTimeAcqInfo_Event", new CommonRealTimeAcqInfo { EScanType = 1, NRemainingTime = 300, NRateOfProgress = 40 });

            MotionRealTimeInfo motion = new MotionRealTimeInfo();
            MotionAxis[] axes = { MotionAxis.TableVertical1, MotionAxis.TableVertical2, MotionAxis.TableUp, MotionAxis.TableDown,
                MotionAxis.SPECT1X, MotionAxis.SPECT1Y, MotionAxis.SPECT2X, MotionAxis.SPECT2Y, MotionAxis.SPECT1A, MotionAxis.SPECT2A, MotionAxis.SPECTRotation };
            for (int i = 0; i < axes.Length; i++)
            {
                // Positions step by 10.5 in array order: TableVertical1 gets 10.5 and
                // SPECTRotation (index 10) gets 115.5; every speed is 1.
                motion.VecMotionRealtimeInfo.Add(new AxisRealTimeInfo { EAxis = axes[i], FPosition = 10.5f * (i + 1), FSpeed = 1 });
            }
            // SPECTMotion carries only a command status, and its position and speed stay unset.
            motion.VecMotionRealtimeInfo.Add(new AxisRealTimeInfo { EAxis = MotionAxis.SPECTMotion, NMotionCmdStatus = 1 });
            Deliver(activity, "MotionManager_RealTimeMoitonInfo_Event", motion);

            Deliver(activity, "ACQ_Client_IsShowThreeViewCtrl_Event", new PPMThreeViewCtrlInfo { BIsUseCTPosition = false });
        }

        private static void Deliver(NovelGeneralActivity.NovelGeneralActivity activity, string messageID, IMessage data)
        {
            BusMessage message = new BusMessage();
            message.sMessageID = messageID;
            message.sSourceNodeName = "";
            message.sFromNodeName = "";
            message.pData = data.ToByteArray();
            // Taken from the serialized bytes, so nDataLen always matches pData.
            message.nDataLen = message.pData.Length;
            // Called synchronously, so each message is handled on this thread before the next one
            // is built.
            activity.OnReceiveBusMessage(messageID, message);
        }
    }
}
