// Stand-in for the DevComponents DotNetBar controls, which no registry serves: only the members
// that OptionForm uses, each handing on to Windows Forms.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
    }

    public class ButtonX : Button
    {
        public ColorScheme ColorScheme { get; } = new ColorScheme();
    }

    public class ColorScheme
    {
        public int DockSiteBackColorGradientAngle { get; set; }
    }

    /// <summary>
    /// Shows a control's caption and text in a balloon while the pointer rests on it.
    /// </summary>
    public class BalloonTip : Component
    {
        private readonly ToolTip toolTip = new ToolTip();

        public BalloonTip()
        {
            toolTip.IsBalloon = true;
            // Also on a window that is not active, as under Xvfb without a window manager.
            toolTip.ShowAlways = true;
        }

        // The caption is set as the pointer enters, before the balloon is measured.
        public void SetBalloonCaption(Control control, string caption)
        {
            control.MouseEnter += (sender, e) => toolTip.ToolTipTitle = caption;
        }

        public void SetBalloonText(Control control, string text)
        {
            toolTip.SetToolTip(control, text);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
    }

    public class TextBoxX : TextBox
    {
        public Border Border { get; } = new Border();
    }

    public class Border
    {
        public string Class { get; set; }
    }
}
