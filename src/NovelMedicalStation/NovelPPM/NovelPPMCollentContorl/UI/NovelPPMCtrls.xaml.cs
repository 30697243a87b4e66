/*
 * Code-behind of the PPM view: after loading its XAML, it binds to the shared
 * NovelPPMCtrlsViewModel.Instance.
 */
using NovelPPMCollentContorl.ViewModel;
using System.Windows.Controls;

namespace NovelPPMCollentContorl.UI
{
    /// <summary>
    /// PPM 显示界面
    /// </summary>
    public partial class NovelPPMCtrls : UserControl
    {
        public NovelPPMCtrls()
        {
            InitializeComponent();
            DataContext = NovelPPMCtrlsViewModel.Instance;
        }
    }
}
