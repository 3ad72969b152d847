/*
 * Registration dialog. It shows a machine code made from the first 16 characters of Form1.GetMD5
 * over the machine and user names. Register saves the typed code to reg.dat and asks
 * Form1.mymain.IsRegistered whether it passes; success or Trial hides this dialog and shows the
 * main form.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CopyPP
{
    /// <summary>
    /// 注册窗口：显示本机机器码，输入注册码或试用
    /// </summary>
    public class frmReg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label machineLabel;
        private System.Windows.Forms.TextBox machineCodeBox;
        private System.Windows.Forms.Label regLabel;
        private System.Windows.Forms.TextBox regCodeBox;
        private System.Windows.Forms.Button regButton;
        private System.Windows.Forms.Button trialButton;

        public frmReg()
        {
            InitializeComponent();
            machineCodeBox.Text = GetMachineCode();
        }

        private void InitializeComponent()
        {
            this.machineLabel = new System.Windows.Forms.Label();
            this.machineCodeBox = new System.Windows.Forms.TextBox();
            this.regLabel = new System.Windows.Forms.Label();
            this.regCodeBox = new System.Windows.Forms.TextBox();
            this.regButton = new System.Windows.Forms.Button();
            this.trialButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.machineLabel.Location = new System.Drawing.Point(12, 15);
            this.machineLabel.Size = new System.Drawing.Size(70, 20);
            this.machineLabel.Text = "机器码：";
            this.machineCodeBox.Location = new System.Drawing.Point(90, 12);
            this.machineCodeBox.Name = "machineCodeBox";
            this.machineCodeBox.ReadOnly = true;
            this.machineCodeBox.Size = new System.Drawing.Size(260, 21);
            this.regLabel.Location = new System.Drawing.Point(12, 48);
            this.regLabel.Size = new System.Drawing.Size(70, 20);
            this.regLabel.Text = "注册码：";
            this.regCodeBox.Location = new System.Drawing.Point(90, 45);
            this.regCodeBox.Name = "regCodeBox";
            this.regCodeBox.Size = new System.Drawing.Size(260, 21);
            this.regButton.Location = new System.Drawing.Point(90, 80);
            this.regButton.Name = "regButton";
            this.regButton.Size = new System.Drawing.Size(100, 28);
            this.regButton.Text = "注册";
            this.regButton.Click += new System.EventHandler(this.OnRegClick);
            this.trialButton.Location = new System.Drawing.Point(250, 80);
            this.trialButton.Name = "trialButton";
            this.trialButton.Size = new System.Drawing.Size(100, 28);
            this.trialButton.Text = "试用";
            this.trialButton.Click += new System.EventHandler(this.OnTrialClick);
            this.ClientSize = new System.Drawing.Size(370, 122);
            this.Controls.Add(this.machineLabel);
            this.Controls.Add(this.machineCodeBox);
            this.Controls.Add(this.regLabel);
            this.Controls.Add(this.regCodeBox);
            this.Controls.Add(this.regButton);
            this.Controls.Add(this.trialButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmReg";
            this.Text = "软件注册";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 本机机器码
        /// </summary>
        public static string GetMachineCode()
        {
            // Both names go into the hash, so signing in under another account on the same machine
            // gives another code.
            return Form1.GetMD5(Environment.MachineName + Environment.UserName, "").Substring(0, 16);
        }

        private void OnRegClick(object sender, EventArgs e)
        {
            // The code is written before the check, so a rejected code still replaces whatever
            // reg.dat held before.
            File.WriteAllText(Application.StartupPath + "\\reg.dat", regCodeBox.Text.Trim());
            if (Form1.mymain.IsRegistered())
            {
                MessageBox.Show(this, "注册成功，谢谢使用！");
                ShowMain();
            }
            else
            {
                MessageBox.Show(this, "注册码错误，请联系作者获取注册码。");
            }
        }

        private void OnTrialClick(object sender, EventArgs e)
        {
            ShowMain();
        }

        private void ShowMain()
        {
            this.Hide();
            Form1.mymain.Show();
        }
    }
}
