// Stand-in for the NovelMedicalStation host's NovelSPECTViewControl library: its drawings of the
// detectors (front view) and the table (side view), here plain texts of the values they were given.
using System.Windows.Controls;

namespace NovelSPECTViewControl
{
    /// <summary>
    /// 探头正视图
    /// </summary>
    public class NovelSPECTFrontViewControl : TextBlock
    {
        public void SetDetectorPosition(double gantry, double x1, double y1, double a1, double x2, double y2, double a2)
        {
            Text = string.Format("机架 {0}°\n探头1 X {1} Y {2} 角度 {3}°\n探头2 X {4} Y {5} 角度 {6}°", gantry, x1, y1, a1, x2, y2, a2);
        }
    }

    /// <summary>
    /// 检查床侧视图
    /// </summary>
    public class NovelSPECTSideViewControl : TextBlock
    {
        private double _TableMove;
        private double _TableHeight;

        public void SetTableMove(double tableMove)
        {
            _TableMove = tableMove;
            ShowTable();
        }

        public void SetTableHeight(double tableHeight)
        {
            _TableHeight = tableHeight;
            ShowTable();
        }

        private void ShowTable()
        {
            Text = string.Format("床进出 {0}\n床高度 {1}", _TableMove, _TableHeight);
        }
    }
}
