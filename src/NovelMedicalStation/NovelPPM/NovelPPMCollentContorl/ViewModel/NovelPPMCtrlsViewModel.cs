/*
 * Holds the PPM view's real-time values as one shared instance with change notification. Every
 * property setter goes through SetValue, which stores the value and raises PropertyChanged under
 * the property's name, so bound controls refresh after each write. Acquisition figures are
 * numbers, while the positional values are strings, so the writer decides their formatting.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NovelPPMCollentContorl.ViewModel
{
    /// <summary>
    /// PPM 显示界面的视图模型，活件在总线线程上写入实时数值
    /// </summary>
    public class NovelPPMCtrlsViewModel : INotifyPropertyChanged
    {
        #region 单例
        /// <summary>
        /// Built once at type initialization; NovelPPMCtrls makes this instance its DataContext, so
        /// all such views share it.
        /// </summary>
        private static readonly NovelPPMCtrlsViewModel _Instance = new NovelPPMCtrlsViewModel();

        public static NovelPPMCtrlsViewModel Instance
        {
            get { return _Instance; }
        }
        #endregion

        #region 属性通知
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies even when the new value equals the old one. CallerMemberName supplies the
        /// calling property's name, so the NRateOfProgress setter raises "NRateOfProgress". With no
        /// subscribers, PropertyChanged is null and nothing is raised.
        /// </summary>
        private void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region 采集实时数据
        /// <summary>
        /// Unsigned, unlike NRateOfProgress and RemainGamma, so writers need an explicit cast from
        /// signed sources.
        /// </summary>
        private ulong _NRemainingTime;
        /// <summary>
        /// 剩余时间
        /// </summary>
        public ulong NRemainingTime { get { return _NRemainingTime; } set { SetValue(ref _NRemainingTime, value); } }

        private int _NRateOfProgress;
        /// <summary>
        /// 采集进度
        /// </summary>
        public int NRateOfProgress { get { return _NRateOfProgress; } set { SetValue(ref _NRateOfProgress, value); } }

        private int _RemainGamma;
        /// <summary>
        /// 剩余计数
        /// </summary>
        public int RemainGamma { get { return _RemainGamma; } set { SetValue(ref _RemainGamma, value); } }
        #endregion

        #region 检查床位置
        /// <summary>
        /// Text values, so callers format numbers before writing, and bindings receive the string
        /// exactly as written.
        /// </summary>
        private string _UpPressValue;
        public string UpPressValue { get { return _UpPressValue; } set { SetValue(ref _UpPressValue, value); } }

        private string _DownPressValue;
        public string DownPressValue { get { return _DownPressValue; } set { SetValue(ref _DownPressValue, value); } }

        private string _LeftPressValue;
        public string LeftPressValue { get { return _LeftPressValue; } set { SetValue(ref _LeftPressValue, value); } }

        private string _RightPressValue;
        public string RightPressValue { get { return _RightPressValue; } set { SetValue(ref _RightPressValue, value); } }
        #endregion

        #region 探头与机架位置
        private string _SinX1;
        public string SinX1 { get { return _SinX1; } set { SetValue(ref _SinX1, value); } }

        private string _SinY1;
        public string SinY1 { get { return _SinY1; } set { SetValue(ref _SinY1, value); } }

        private string _SinA1;
        public string SinA1 { get { return _SinA1; } set { SetValue(ref _SinA1, value); } }

        private string _SinX2;
        public string SinX2 { get { return _SinX2; } set { SetValue(ref _SinX2, value); } }

        private string _SinY2;
        public string SinY2 { get { return _SinY2; } set { SetValue(ref _SinY2, value); } }

        private string _SinA2;
        public string SinA2 { get { return _SinA2; } set { SetValue(ref _SinA2, value); } }

        private string _SinGantry;
        /// <summary>
        /// 机架角度
        /// </summary>
        public string SinGantry { get { return _SinGantry; } set { SetValue(ref _SinGantry, value); } }
        #endregion
    }
}
