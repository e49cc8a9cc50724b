namespace AppLoader
{
    partial class Form1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelAppName = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelPercent = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblUseTime = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.lblRecvAndTotalSize = new System.Windows.Forms.Label();
            this.timerUsedTime = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelAppName
            // 
            this.labelAppName.AutoSize = true;
            this.labelAppName.Location = new System.Drawing.Point(24, 18);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new System.Drawing.Size(23, 12);
            this.labelAppName.TabIndex = 0;
            this.labelAppName.Text = "app";
            this.labelAppName.DoubleClick += new System.EventHandler(this.labelAppName_DoubleClick);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(26, 45);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(354, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(24, 90);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(53, 12);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "准备下载";
            // 
            // labelPercent
            // 
            this.labelPercent.AutoSize = true;
            this.labelPercent.Location = new System.Drawing.Point(395, 51);
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new System.Drawing.Size(17, 12);
            this.labelPercent.TabIndex = 0;
            this.labelPercent.Text = "0%";
            // 
            // lblUseTime
            // 
            this.lblUseTime.AutoSize = true;
            this.lblUseTime.Location = new System.Drawing.Point(327, 90);
            this.lblUseTime.Name = "lblUseTime";
            this.lblUseTime.Size = new System.Drawing.Size(53, 12);
            this.lblUseTime.TabIndex = 0;
            this.lblUseTime.Text = "00:00:00";
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(166, 90);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(35, 12);
            this.lblSpeed.TabIndex = 0;
            this.lblSpeed.Text = "0KB/s";
            // 
            // lblRecvAndTotalSize
            // 
            this.lblRecvAndTotalSize.AutoSize = true;
            this.lblRecvAndTotalSize.Location = new System.Drawing.Point(296, 18);
            this.lblRecvAndTotalSize.Name = "lblRecvAndTotalSize";
            this.lblRecvAndTotalSize.Size = new System.Drawing.Size(83, 12);
            this.lblRecvAndTotalSize.TabIndex = 0;
            this.lblRecvAndTotalSize.Text = "0.00MB/0.00MB";
            // 
            // timerUsedTime
            // 
            this.timerUsedTime.Interval = 1000;
            this.timerUsedTime.Tick += new System.EventHandler(this.timerUsedTime_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 117);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.lblRecvAndTotalSize);
            this.Controls.Add(this.lblUseTime);
            this.Controls.Add(this.labelAppName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AppLoader";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelAppName;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelPercent;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblUseTime;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.Label lblRecvAndTotalSize;
        private System.Windows.Forms.Timer timerUsedTime;
    }
}
