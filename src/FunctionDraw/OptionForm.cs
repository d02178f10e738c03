/*
 * A dialog for two drawing settings: the number of buffered points, limited to 100 through 1000000
 * and starting at 50000, and whether parts that may fall outside the picture box are skipped
 * during analysis. A caller loads the current values with SetCache and SetDraw, shows the form,
 * and reads GetCache and GetDraw afterward. OK checks the text and stores both settings before
 * hiding the form. Cancel hides it and leaves the stored values unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FunctionDraw
{
    public class OptionForm : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBox;
        private DevComponents.DotNetBar.Controls.TextBoxX CacheNum;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.ButtonX bOK;
        private DevComponents.DotNetBar.ButtonX bCancel;
        private DevComponents.DotNetBar.BalloonTip balloonTip1;

        /// <summary>
        /// These values are what the getters return. They change only in the setters and after an
        /// OK that passes the check.
        /// </summary>
        private int cache_points;
        private bool ignore_outof_picturebox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionForm));
            this.checkBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CacheNum = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.label1 = new System.Windows.Forms.Label();
            this.bOK = new DevComponents.DotNetBar.ButtonX();
            this.bCancel = new DevComponents.DotNetBar.ButtonX();
            this.balloonTip1 = new DevComponents.DotNetBar.BalloonTip();
            this.SuspendLayout();
            // 
            // checkBox
            // 
            this.balloonTip1.SetBalloonCaption(this.checkBox, "分析范围选项");
            this.balloonTip1.SetBalloonText(this.checkBox, "选中复选框以加快分析的速度，如果造成图像部分缺失，请取消复选框。");
            this.checkBox.Location = new System.Drawing.Point(10, 62);
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(209, 28);
            this.checkBox.TabIndex = 0;
            this.checkBox.Text = "不分析可能落在图片框以外的部分";
            // 
            // CacheNum
            // 
            this.balloonTip1.SetBalloonCaption(this.CacheNum, "缓冲点数量");
            this.balloonTip1.SetBalloonText(this.CacheNum, "缓冲点数量越多，则作图越快，但占用的内存也越大。设置范围为100到1000000之间的整数。默认值为50000。");
            // 
            // 
            // 
            this.CacheNum.Border.Class = "TextBoxBorder";
            this.CacheNum.Location = new System.Drawing.Point(115, 24);
            this.CacheNum.Name = "CacheNum";
            this.CacheNum.Size = new System.Drawing.Size(106, 21);
            this.CacheNum.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "作图缓冲点数量：";
            // 
            // bOK
            // 
            this.bOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bOK.ColorScheme.DockSiteBackColorGradientAngle = 0;
            this.bOK.Location = new System.Drawing.Point(37, 100);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(62, 24);
            this.bOK.TabIndex = 3;
            this.bOK.Text = "确定";
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bCancel.ColorScheme.DockSiteBackColorGradientAngle = 0;
            this.bCancel.Location = new System.Drawing.Point(136, 100);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(62, 24);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "取消";
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // OptionForm
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(245, 138);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CacheNum);
            this.Controls.Add(this.checkBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选项";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public OptionForm()
        {
            // The defaults are set only in the fields, so the text box stays empty until SetCache
            // is called.
            InitializeComponent();
            // 预置选项
            this.cache_points = 50000;
            this.ignore_outof_picturebox = true;
        }

        public void SetCache(int number)
        {
            this.cache_points = number;
            this.CacheNum.Text = number.ToString();
        }

        public void SetDraw(bool mode)
        {
            this.ignore_outof_picturebox = this.checkBox.Checked = mode;
        }

        public int GetCache()
        {
            return this.cache_points;
        }

        public bool GetDraw()
        {
            return this.ignore_outof_picturebox;
        }
        private void bOK_Click(object sender, EventArgs e)
        {
            // 检查作为缓冲点数的数
            try
            {
                // A parse failure and an out-of-range number both end in the same catch. The catch
                // keeps the form open with the text selected and does not store the check box
                // setting.
                int number = Int32.Parse(this.CacheNum.Text);
                if (number < 100 || number > 1000000)
                {
                    throw new ArgumentException();
                }
                this.cache_points = number;
            }
            catch (Exception)
            {
                MessageBox.Show("缓冲点数必须为100到1000000之间的一个整数", "错误的设置");
                this.CacheNum.Select();
                this.CacheNum.SelectAll();
                return;
            }
            // 保存部分设置
            this.ignore_outof_picturebox = this.checkBox.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // The form is hidden rather than disposed, so the same instance can be shown again.
            this.Hide();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Hide();
        }
    }
}
