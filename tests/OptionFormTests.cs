using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using FunctionDraw;
using Xunit;

public class OptionFormTests
{
    private const string Refusal = "缓冲点数必须为100到1000000之间的一个整数";
    private readonly OptionForm form = new OptionForm();
    private readonly List<string> messages = new List<string>();

    public OptionFormTests()
    {
        form.SetCache(50000);
        form.SetDraw(true);
    }

    // Shows the dialog and runs one step at each tick; a dialog still open after the last step
    // is closed, so that a fault fails the test instead of hanging it.
    private DialogResult Show(params Action[] steps)
    {
        int next = 0;
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += (sender, e) =>
        {
            if (next < steps.Length)
            {
                steps[next++]();
            }
            else
            {
                CloseMessageBox();
                form.Close();
            }
        };
        timer.Start();
        DialogResult result = form.ShowDialog();
        timer.Dispose();
        return result;
    }

    // Types the count and posts the press of OK, so that a message box opens outside the tick.
    private void PressOK(string count)
    {
        form.Controls["CacheNum"].Text = count;
        form.BeginInvoke((Action)(() => ((Button)form.Controls["bOK"]).PerformClick()));
    }

    private void CloseMessageBox()
    {
        foreach (Form open in Application.OpenForms)
        {
            if (open != form && open.Visible)
            {
                // Mono's message box keeps its text in this field.
                messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                open.Close();
                return;
            }
        }
    }

    [Fact]
    public void KeepsAnAcceptedCount()
    {
        DialogResult result = Show(() =>
        {
            ((CheckBox)form.Controls["checkBox"]).Checked = false;
            PressOK("2000");
        });
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(2000, form.GetCache());
        Assert.False(form.GetDraw());
        Assert.False(form.Visible);
    }

    [Fact]
    public void RefusesACountOutOfRangeOrNoNumber()
    {
        bool open = false;
        Show(() => PressOK("1000001"), CloseMessageBox, () => PressOK("abc"), CloseMessageBox, () =>
        {
            open = form.Visible;
            ((Button)form.Controls["bCancel"]).PerformClick();
        });
        Assert.Equal(new[] { Refusal, Refusal }, messages);
        Assert.True(open);
    }

    [Fact]
    public void CancelKeepsTheLastAcceptedValues()
    {
        DialogResult result = Show(() => PressOK("50"), CloseMessageBox, () =>
        {
            ((CheckBox)form.Controls["checkBox"]).Checked = false;
            ((Button)form.Controls["bCancel"]).PerformClick();
        });
        Assert.Equal(DialogResult.Cancel, result);
        Assert.Equal(50000, form.GetCache());
        Assert.True(form.GetDraw());
    }
}
