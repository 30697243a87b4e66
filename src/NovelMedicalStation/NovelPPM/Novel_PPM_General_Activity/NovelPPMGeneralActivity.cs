/*
 * Scan activity for the PPM acquisition screen: Init runs the base setup, then places a detector
 * front view, a table side view and a hand-control button into the custom NovelPPMCtrls panel and
 * registers that panel. Bus messages drive everything after that: detector images create energy
 * bands once, acquisition state and progress messages update fields and the NovelPPMCtrlsViewModel
 * singleton, motion messages push rounded axis positions into the view model and redraw both views
 * on the UI thread, and a three-view message shows the heart VOI on the first energy-band panel
 * found. The button sends a motion-control command back over the bus.
 */
using NovelBusInterface;
using NovelImageInterface;
using NovelLogManagement;
using NovelPPMCollentContorl.UI;
using NovelPPMCollentContorl.ViewModel;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;
using NovelSPECTViewControl;
using Novel3DModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NovelPPMGeneralActivityNS.Activity
{
    public class NovelPPMGeneralActivity : NovelSPECTPPMGeneralActivity,  INovelSPECTScanWidgetCommandOwner, INovelImageViewControllerEvent
    {
        /// <summary>
        /// Receives the front view, side view and button; it is registered with AddScanParamControl
        /// only after base Init succeeds.
        /// </summary>
        NovelPPMCtrls novelPPMCtrls = new NovelPPMCtrls();
        #region 变量声明  
        //时间变量
        private ulong _NRemainingTime;
        /// <summary>
        /// Progress from the latest AcqManager_RealTimeAcqInfo_Event, mirrored into the view model
        /// together with the remaining time.
        /// </summary>
        private int _NRateOfProgress;

        NovelSPECTFrontViewControl novelSPECTFrontView = new NovelSPECTFrontViewControl();

        /// <summary>
        /// 选择采集数据
        /// </summary>
        List<NmScanEntireProtoParam> nmScanEntireProtoParams = new List<NmScanEntireProtoParam>();
        /// <summary>
        /// JudgingState and _ImageState gate band creation: once a detector item with gamma counts
        /// has created the bands, _ImageState stays true and every later item forces JudgingState
        /// back to false, so bands are added only once per activity instance.
        /// </summary>
        bool JudgingState = false;
        bool _ImageState = false;
        bool _ImageBox = false;
        /// <summary>
        /// Band count taken from that first qualifying image; it bounds the panel search in the
        /// three-view handler and stays 0 until such an image arrives.
        /// </summary>
        int EnergyBandNum = 0;
        /// <summary>
        /// Set from each AcqManager_StateChg_Event by casting the received integer; Ready until the
        /// first such message.
        /// </summary>
        protected eNovelAcqState _CAcqState = eNovelAcqState.State_Ready;

        NovelSPECTSideViewControl SideViewControl = new NovelSPECTSideViewControl();
        private int _EScanType;

        /// <summary>
        /// Same string that NovelGFCreator matches to construct this class.
        /// </summary>
        public override string ActivityName => "NovelPPMGeneralActivity";

        public override void OnSPECTScanCommand(string strCommand, object data)
        {
            base.OnSPECTScanCommand(strCommand, data);

        }
        #endregion
        #region 接口实现

        /// <summary>
        /// 初始化处理
        /// </summary>
        /// <returns></returns>      
        /// 
        public override int Init()
        {
            // The panel setup runs only when base initialisation returns 0; any other code is
            // passed back and the custom controls are not added.
            int iRes = base.Init();
            if (iRes == 0)
            {
                InitSpectImage();

                InitTableImage();
                InitBox();
                //绑定PPM显示界面自定义控件
                AddScanParamControl(novelPPMCtrls);
                
            }
            return iRes;
        }

        /// <summary>
        /// Creates a 100x100 hand-control button in the lower right of the main panel; clicking it
        /// sends the motion-control command.
        /// </summary>
        private void InitBox()
        {

            Button _BoxBtn = new Button();
            _BoxBtn.Margin = new Thickness(10);
            _BoxBtn.Width = 100;
            _BoxBtn.Height = 100;
            _BoxBtn.HorizontalAlignment = HorizontalAlignment.Right;
            _BoxBtn.VerticalAlignment = VerticalAlignment.Bottom;
            _BoxBtn.Content = "手控盒";

            _BoxBtn.Click += Button_Click;
            // Row 1 is the second row; the attached property takes effect only if MainPanel lays
            // out its children as a Grid.
            _BoxBtn.SetValue(Grid.RowProperty, 1);
            novelPPMCtrls.MainPanel.Children.Add(_BoxBtn);
        }

        /// <summary>
        /// Sets IsEnabled on every child of the given collection and ignores a null collection;
        /// each child is cast with 'as' to Button, so every element must be a Button.
        /// </summary>
        public void BtnIsEnabled(System.Windows.Controls.UIElementCollection uiControls,bool _IsEnabled)
        {
            if (uiControls != null)
            {
                foreach (var item in uiControls)
                {
                    (item as Button).IsEnabled = _IsEnabled;
                }
            }
        }

        /// <summary>
        /// Sends ACQ_PPMChangeMotionControl_Command with an empty payload, so nDataLen is 0 and the
        /// message carries only its ID; nothing is sent when ActivityNotify is null.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BusMessage _StartMessage = new BusMessage();
            _StartMessage.sMessageID = "ACQ_PPMChangeMotionControl_Command";
            _StartMessage.sSourceNodeName = "";
            _StartMessage.sFromNodeName = "";
            byte[] data = new byte[0];
            _StartMessage.pData = data;
            _StartMessage.nDataLen = _StartMessage.pData.Length;
            //发送消息
            if (null != ActivityNotify)
            {
                ActivityNotify.OnSendBusMessage("ACQ_PPMChangeMotionControl_Command", _StartMessage, this);
            }
        }

        private void InitSpectImage()
        {
            //探头反馈用户控件
            novelSPECTFrontView.Width = 200;
            novelSPECTFrontView.Height = 200;
            novelSPECTFrontView.Margin = new Thickness(0, 0, 0, 0);

            // Removing before adding keeps a repeated Init from adding the element twice, since a
            // WPF element can have only one parent; removing an absent child does nothing.
            novelPPMCtrls.SpectImage.Children.Remove(novelSPECTFrontView);
            novelPPMCtrls.SpectImage.Children.Add(novelSPECTFrontView);
        }
        private void InitTableImage()
        {
            SideViewControl.Width = 450;
            SideViewControl.Height = 300;
            SideViewControl.HorizontalAlignment = HorizontalAlignment.Center;
            SideViewControl.VerticalAlignment = VerticalAlignment.Center;
            SideViewControl.Margin = new Thickness(40, 0, 0, 0);
            // Same remove-then-add pattern as the front view, for the 450x300 side view in
            // TableImage.
            novelPPMCtrls.TableImage.Children.Remove(SideViewControl);
            novelPPMCtrls.TableImage.Children.Add(SideViewControl);
        }
        /// <summary>
        /// Scratch strings for the axis being handled in the motion loop; both are reset to null
        /// after each item.
        /// </summary>
        string _position { get; set; }
        string _fspeed { get; set; }
        /// <summary>
        /// Command status of the SPECTMotion axis from the latest motion message.
        /// </summary>
        Int64 MotionCmdStatus { get; set; }


        /// <summary>
        /// 处理接收到的总线消息
        /// </summary>
        /// <param name="messageID"></param>
        /// <param name="message"></param>
        public override void OnReceiveBusMessage(string messageID, BusMessage message)
        {
            //探头实时数据
            if (messageID == "Detector_RealTimeImage_Event")
            {
                // Parses the protobuf payload; a malformed payload throws out of this method,
                // since only the three-view branch catches exceptions.
                CommonRealTimeImage _CommonRealTimeImage = CommonRealTimeImage.Parser.ParseFrom(message.pData);

                var _VecImageInfo = _CommonRealTimeImage.VecImageInfo;

                foreach (DetRealTimeInfo item in _VecImageInfo)
                {
                    NovelLog.WriteLog(Log4NetLevel.Error, "NovelMedicalStation", "NovelSPECTPPMGeneralActivity", "Load acquiring image pixel failed, error: {0}", item);
                    // Example: the first item carrying 3 gamma counts sets JudgingState while
                    // _ImageState is still false, so bands "0"/"W_0" through "2"/"W_2" are added
                    // and _ImageState becomes true; after that the _ImageState check clears
                    // JudgingState for every item.
                    if (item.MapAcquiringGammaCount.Count > 0)
                    {
                        JudgingState = true;
                    }

                    if (_ImageState)
                    {
                        JudgingState = false;
                    }
                    if (JudgingState)
                    {
                        EnergyBandNum = item.MapAcquiringGammaCount.Count;
                        for (int i = 0; i < item.MapAcquiringGammaCount.Count; i++)
                        {
                            // Invoke blocks until the UI thread runs the delegate, so the captured
                            // loop variable i still holds this iteration's value when the band is
                            // created.
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                AddEnergyBand(new NovelEnergyBandInfo() { EnergyBandID = i.ToString(), EnergyBandName = "W_" + i.ToString() });
                            }));
                        }
                        _ImageState = true;
                    }

                }

            }
            // 采集状态改变
            if (messageID == "AcqManager_StateChg_Event")
            {
                CommonStateChg _CommonStateChg = CommonStateChg.Parser.ParseFrom(message.pData);
                // The raw integer is cast without a range check, so an unknown state number is
                // stored as an undefined enum value.
                _CAcqState = (eNovelAcqState)_CommonStateChg.NCurrState;


                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                }));
            }

            // The base handler sees every message, after the image and state branches above and
            // before the progress, motion and three-view branches below.
            base.OnReceiveBusMessage(messageID, message);
            //获取时间实时数据
            if (messageID == "AcqManager_RealTimeAcqInfo_Event")
            {
                CommonRealTimeAcqInfo CommonRealTimeAcqInfo = CommonRealTimeAcqInfo.Parser.ParseFrom(message.pData);
                // All three values come from one message and are stored both in fields and in the
                // singleton view model.
                _EScanType = CommonRealTimeAcqInfo.EScanType;
                _NRemainingTime = CommonRealTimeAcqInfo.NRemainingTime;
                _NRateOfProgress = CommonRealTimeAcqInfo.NRateOfProgress;

                NovelPPMCtrlsViewModel.Instance.NRemainingTime = _NRemainingTime;
                NovelPPMCtrlsViewModel.Instance.NRateOfProgress = _NRateOfProgress;
                NovelPPMCtrlsViewModel.Instance.RemainGamma = (int)CommonRealTimeAcqInfo.NRemainingTime;

            }
            if (messageID == "MotionManager_RealTimeMoitonInfo_Event")
            {
                MotionRealTimeInfo motionRealTimeInfo = MotionRealTimeInfo.Parser.ParseFrom(message.pData);
                var MotionRealtimeInfo = motionRealTimeInfo.VecMotionRealtimeInfo;
                foreach (AxisRealTimeInfo item in MotionRealtimeInfo)
                {
                    if(item.EAxis == MotionAxis.TableVertical1)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.UpPressValue = Math.Round(Convert.ToDouble(_position),1).ToString();

                            // A position of exactly 0 skips the redraw, so the side view keeps its
                            // previous table offset when the axis reports zero.
                            if(Convert.ToDouble(_position) != 0)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    SideViewControl.SetTableMove(Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.UpPressValue));
                                }));
                            }                              
                        }
                    }
                    // The second vertical axis drives the same SetTableMove as the first, so
                    // whichever of the two comes later in the vector sets the drawn offset.
                    if (item.EAxis == MotionAxis.TableVertical2)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.DownPressValue = Math.Round(Convert.ToDouble(_position), 1).ToString();
                            if(Convert.ToDouble(_position) != 0)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    SideViewControl.SetTableMove(Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.DownPressValue));
                                }));
                            }
                         
                        }
                    }
                    if (item.EAxis == MotionAxis.TableUp)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.LeftPressValue = Math.Round(Convert.ToDouble(_position), 1).ToString();
                            if (Convert.ToDouble(_position) != 0)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    // TableUp sets the drawn table height; TableDown below only
                                    // updates its view-model value and draws nothing.
                                    SideViewControl.SetTableHeight(Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.LeftPressValue));
                                }));
                            }                                
                        }
                    }
                    if (item.EAxis == MotionAxis.TableDown)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.RightPressValue = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECT1X)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinX1 = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECT1Y)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinY1 = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECT2X)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinX2 = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECT2Y)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinY2 = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECT1A)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinA1 = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECT2A)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinA2 = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECTRotation)
                    {
                        _position = item.FPosition.ToString();
                        _fspeed = item.FSpeed.ToString();
                        if (_position != null && _fspeed != null)
                        {
                            NovelPPMCtrlsViewModel.Instance.SinGantry = Math.Round(Convert.ToDouble(_position), 1).ToString();
                        }
                    }
                    if (item.EAxis == MotionAxis.SPECTMotion)
                    {
                        // SPECTMotion carries a command status instead of a position, so no
                        // view-model value is set for it.
                        MotionCmdStatus = (Int64)item.NMotionCmdStatus;
                    }
                    // Runs for every item, not once per message, redrawing both detectors from the
                    // gantry and detector X, Y and A strings currently in the view model, so axes
                    // not yet reached in this message still show their previous values.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        novelSPECTFrontView.SetDetectorPosition(
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinGantry),
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinX1),  
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinY1), 
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinA1) , 
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinX2) , 
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinY2) , 
                        Convert.ToDouble(NovelPPMCtrlsViewModel.Instance.SinA2));

                    }));
                    // Cleared so the next item starts without values from this one.
                    _position = null;
                    _fspeed = null;
                }
            }


            if (messageID == "ACQ_Client_IsShowThreeViewCtrl_Event")
            {
                try
                {
                    PPMThreeViewCtrlInfo threeViewCtrlInfo = PPMThreeViewCtrlInfo.Parser.ParseFrom(message.pData);
                    // Records whether the CT position is used and enables the start-acquisition
                    // command in both cases.
                    CTEnable = threeViewCtrlInfo.BIsUseCTPosition;
                    UpdateCommandState("StartAcqCommand", eSPECTScanWidgetCommandState.Enabled);
                    if (!threeViewCtrlInfo.BIsUseCTPosition)
                    {
                        NovelSPECTScanImagePanel _SPECTScanImagePanel = null;
                        // Panels are looked up by band ID from "0" upward, and only the first one
                        // found is updated before the loop stops; while EnergyBandNum is still 0
                        // no panel is searched.
                        for (int i = 0; i < EnergyBandNum; i++)
                        {
                            _SPECTScanImagePanel = _SPECTScanWidget.GetSPECTScanImagePanel(i.ToString());
                            if (_SPECTScanImagePanel != null)
                            {
                                // Passes ReconResHeartPos as it stands, which is null until a
                                // caller assigns it.
                                _SPECTScanImagePanel.SetHeartPosition(ReconResHeartPos);
                                _SPECTScanImagePanel.SetVOIIsShown(true);
                                _SPECTScanImagePanel.ShowThreeViewControl();
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in this branch, including a malformed payload, is logged and not
                    // rethrown.
                    NovelLog.WriteLog(Log4NetLevel.Error, "NovelMedicalStation", "OnCTCompletedScanCommand", "OnCTCompletedScanCommand catch ex is: {0}", ex.Message);
                }
            }
        }

        #endregion

        #region 字段、属性声明
        /// <summary>
        /// ReconResHeartPos
        /// </summary>
        private Novel3DPoint _ReconResHeartPos = null;

        /// <summary>
        /// Heart position handed to the first energy-band panel when the CT position is not used;
        /// null until set.
        /// </summary>
        public Novel3DPoint ReconResHeartPos
        {
            get { return _ReconResHeartPos; }
            set { _ReconResHeartPos = value; }
        }
        /// <summary>
        /// 检查是否使用CT位置信息
        /// </summary>
        private bool CTEnable = true;
        /// <summary>
        /// 是否是CT之后进行第一次自动追踪
        /// </summary>
        private bool bIsAftCTScanFirstAutoHeart = true;
        #endregion

    }
}
