// Stand-in for the NovelMedicalStation host's SPECT scan framework
// (NovelSPECTScanGeneralControl, NovelImageInterface, Novel3DModel): the PPM activity's base class
// and its scan widget, a plain WPF element that shows the controls handed to it, a panel per
// energy band and the command states.
using Novel3DModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NovelSPECTScanGeneralControl
{
    public interface INovelSPECTScanWidgetCommandOwner
    {
        void OnSPECTScanCommand(string strCommand, object data);
    }

    public enum eSPECTScanWidgetCommandState
    {
        Enabled,
    }

    public class NovelEnergyBandInfo
    {
        public string EnergyBandID { get; set; }
        public string EnergyBandName { get; set; }
    }

    /// <summary>
    /// SPECT PPM 活件基类：Init() 建立扫描控件
    /// </summary>
    public abstract class NovelSPECTPPMGeneralActivity : NovelGeneralActivity.NovelGeneralActivity, INovelSPECTScanWidgetCommandOwner
    {
        protected NovelSPECTScanWidget _SPECTScanWidget;

        /// <summary>
        /// 宿主显示的扫描控件
        /// </summary>
        public NovelSPECTScanWidget SPECTScanWidget
        {
            get { return _SPECTScanWidget; }
        }

        public override int Init()
        {
            _SPECTScanWidget = new NovelSPECTScanWidget();
            return base.Init();
        }

        public virtual void OnSPECTScanCommand(string strCommand, object data)
        {
        }

        protected void AddScanParamControl(UIElement control)
        {
            _SPECTScanWidget.ScanParamPanel.Children.Add(control);
        }

        protected void AddEnergyBand(NovelEnergyBandInfo energyBand)
        {
            _SPECTScanWidget.AddEnergyBand(energyBand);
        }

        protected void UpdateCommandState(string strCommand, eSPECTScanWidgetCommandState state)
        {
            _SPECTScanWidget.UpdateCommandState(strCommand, state);
        }
    }

    public class NovelSPECTScanWidget : StackPanel
    {
        public readonly StackPanel ScanParamPanel = new StackPanel();
        private readonly WrapPanel _ImagePanels = new WrapPanel();
        private readonly TextBlock _CommandStateText = new TextBlock();
        private readonly Dictionary<string, NovelSPECTScanImagePanel> _ImagePanelMap = new Dictionary<string, NovelSPECTScanImagePanel>();
        private readonly Dictionary<string, eSPECTScanWidgetCommandState> _CommandStates = new Dictionary<string, eSPECTScanWidgetCommandState>();

        public NovelSPECTScanWidget()
        {
            Children.Add(ScanParamPanel);
            Children.Add(_ImagePanels);
            Children.Add(_CommandStateText);
        }

        public void AddEnergyBand(NovelEnergyBandInfo energyBand)
        {
            NovelSPECTScanImagePanel panel = new NovelSPECTScanImagePanel(energyBand);
            _ImagePanelMap[energyBand.EnergyBandID] = panel;
            _ImagePanels.Children.Add(panel);
        }

        public NovelSPECTScanImagePanel GetSPECTScanImagePanel(string bandID)
        {
            NovelSPECTScanImagePanel panel;
            _ImagePanelMap.TryGetValue(bandID, out panel);
            return panel;
        }

        //可在总线线程调用
        public void UpdateCommandState(string strCommand, eSPECTScanWidgetCommandState state)
        {
            Dispatcher.Invoke(() =>
            {
                _CommandStates[strCommand] = state;
                _CommandStateText.Text = string.Join("\n", _CommandStates.Select(c => c.Key + ": " + c.Value));
            });
        }
    }

    /// <summary>
    /// 一个能窗的图像面板，显示其三视图状态；各方法可在总线线程调用
    /// </summary>
    public class NovelSPECTScanImagePanel : TextBlock
    {
        private readonly NovelEnergyBandInfo _EnergyBand;
        private Novel3DPoint _HeartPosition;
        private bool _VOIIsShown;
        private bool _ThreeViewShown;

        public NovelSPECTScanImagePanel(NovelEnergyBandInfo energyBand)
        {
            _EnergyBand = energyBand;
            Margin = new Thickness(5);
            ShowState();
        }

        public void SetHeartPosition(Novel3DPoint heartPosition)
        {
            _HeartPosition = heartPosition;
            ShowState();
        }

        public void SetVOIIsShown(bool isShown)
        {
            _VOIIsShown = isShown;
            ShowState();
        }

        public void ShowThreeViewControl()
        {
            _ThreeViewShown = true;
            ShowState();
        }

        private void ShowState()
        {
            Dispatcher.Invoke(() => Text = string.Format("{0}  心脏位置: {1}  VOI: {2}  三视图: {3}",
                _EnergyBand.EnergyBandName, _HeartPosition != null ? "已设置" : "无", _VOIIsShown ? "显示" : "隐藏", _ThreeViewShown ? "显示" : "隐藏"));
        }
    }
}

namespace NovelImageInterface
{
    public interface INovelImageViewControllerEvent
    {
    }
}

namespace Novel3DModel
{
    public class Novel3DPoint
    {
    }
}
