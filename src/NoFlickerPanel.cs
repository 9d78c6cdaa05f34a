/*
 * Three double-buffered containers for the main window. NoFlickerPanel also takes over all
 * painting (UserPaint, AllPaintingInWmPaint), so no separate background erase runs; the table and
 * scroll panels only switch on DoubleBuffered.
 */
using System.Windows.Forms;

namespace FENDARIA
{
    /// <summary>
    /// 双缓冲面板，避免站点面板重绘闪烁
    /// </summary>
    public class NoFlickerPanel : Panel
    {
        public NoFlickerPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            UpdateStyles();
        }
    }

    /// <summary>
    /// 双缓冲表格布局面板，承载所有站点面板
    /// </summary>
    public class BufferedTableLayoutPanel : TableLayoutPanel
    {
        public BufferedTableLayoutPanel()
        {
            DoubleBuffered = true;
        }
    }

    /// <summary>
    /// 双缓冲滚动面板（主界面中部）
    /// </summary>
    public class PanelScroll : Panel
    {
        public PanelScroll()
        {
            DoubleBuffered = true;
        }
    }
}
