namespace BetaRunner
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.InstallButton = new System.Windows.Forms.Button();
            this.LeakSettingsButton = new System.Windows.Forms.Button();
            this.UploadFeedbackButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.FilteringButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.FilteringStatusLink = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.VersionTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LeakproofButton = new System.Windows.Forms.Button();
            this.SetKeycodeButton = new System.Windows.Forms.Button();
            this.KeycodeTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ServiceStatusTimer = new System.Windows.Forms.Timer(this.components);
            this.BannerPictureBox = new System.Windows.Forms.PictureBox();
            this.LogOutputTextBox = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ViewPreventedLeaksButton = new System.Windows.Forms.Button();
            this.ViewDohDetectionsButton = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.PreventLeaksCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BannerPictureBox)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // InstallButton
            // 
            this.InstallButton.Location = new System.Drawing.Point(192, 22);
            this.InstallButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.InstallButton.Name = "InstallButton";
            this.InstallButton.Size = new System.Drawing.Size(83, 30);
            this.InstallButton.TabIndex = 0;
            this.InstallButton.Text = "Install";
            this.InstallButton.UseVisualStyleBackColor = true;
            this.InstallButton.Click += new System.EventHandler(this.InstallButton_Click);
            // 
            // LeakSettingsButton
            // 
            this.LeakSettingsButton.Location = new System.Drawing.Point(281, 22);
            this.LeakSettingsButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LeakSettingsButton.Name = "LeakSettingsButton";
            this.LeakSettingsButton.Size = new System.Drawing.Size(83, 30);
            this.LeakSettingsButton.TabIndex = 1;
            this.LeakSettingsButton.Text = "Settings";
            this.LeakSettingsButton.UseVisualStyleBackColor = true;
            this.LeakSettingsButton.Click += new System.EventHandler(this.LeakSettingsButton_Click);
            // 
            // UploadFeedbackButton
            // 
            this.UploadFeedbackButton.Location = new System.Drawing.Point(578, 110);
            this.UploadFeedbackButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UploadFeedbackButton.Name = "UploadFeedbackButton";
            this.UploadFeedbackButton.Size = new System.Drawing.Size(90, 56);
            this.UploadFeedbackButton.TabIndex = 4;
            this.UploadFeedbackButton.Text = "Feedback";
            this.UploadFeedbackButton.UseVisualStyleBackColor = true;
            this.UploadFeedbackButton.Click += new System.EventHandler(this.UploadFeedbackButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.groupBox1.Controls.Add(this.PreventLeaksCheckBox);
            this.groupBox1.Controls.Add(this.FilteringButton);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.VersionTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.InstallButton);
            this.groupBox1.Controls.Add(this.LeakSettingsButton);
            this.groupBox1.Location = new System.Drawing.Point(12, 186);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Size = new System.Drawing.Size(662, 92);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DNS Agent Status";
            // 
            // FilteringButton
            // 
            this.FilteringButton.Location = new System.Drawing.Point(566, 22);
            this.FilteringButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.FilteringButton.Name = "FilteringButton";
            this.FilteringButton.Size = new System.Drawing.Size(83, 30);
            this.FilteringButton.TabIndex = 19;
            this.FilteringButton.Text = "Install";
            this.FilteringButton.UseVisualStyleBackColor = true;
            this.FilteringButton.Click += new System.EventHandler(this.FilteringButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.FilteringStatusLink);
            this.groupBox2.Location = new System.Drawing.Point(460, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(100, 39);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            // 
            // FilteringStatusLink
            // 
            this.FilteringStatusLink.AutoSize = true;
            this.FilteringStatusLink.LinkColor = System.Drawing.Color.Gray;
            this.FilteringStatusLink.Location = new System.Drawing.Point(5, 14);
            this.FilteringStatusLink.Name = "FilteringStatusLink";
            this.FilteringStatusLink.Size = new System.Drawing.Size(71, 17);
            this.FilteringStatusLink.TabIndex = 16;
            this.FilteringStatusLink.TabStop = true;
            this.FilteringStatusLink.Text = "Loading...";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(402, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 17);
            this.label4.TabIndex = 12;
            this.label4.Text = "Status:";
            // 
            // VersionTextBox
            // 
            this.VersionTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.VersionTextBox.Location = new System.Drawing.Point(76, 26);
            this.VersionTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.VersionTextBox.Name = "VersionTextBox";
            this.VersionTextBox.ReadOnly = true;
            this.VersionTextBox.Size = new System.Drawing.Size(110, 22);
            this.VersionTextBox.TabIndex = 5;
            this.VersionTextBox.Text = "0.0.0.0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "Version:";
            // 
            // LeakproofButton
            // 
            this.LeakproofButton.Location = new System.Drawing.Point(468, 110);
            this.LeakproofButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LeakproofButton.Name = "LeakproofButton";
            this.LeakproofButton.Size = new System.Drawing.Size(90, 56);
            this.LeakproofButton.TabIndex = 15;
            this.LeakproofButton.Text = "Test";
            this.LeakproofButton.UseVisualStyleBackColor = true;
            this.LeakproofButton.Click += new System.EventHandler(this.LeakproofButton_Click);
            // 
            // SetKeycodeButton
            // 
            this.SetKeycodeButton.Location = new System.Drawing.Point(326, 31);
            this.SetKeycodeButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.SetKeycodeButton.Name = "SetKeycodeButton";
            this.SetKeycodeButton.Size = new System.Drawing.Size(98, 32);
            this.SetKeycodeButton.TabIndex = 11;
            this.SetKeycodeButton.Text = "Set Keycode";
            this.SetKeycodeButton.UseVisualStyleBackColor = true;
            this.SetKeycodeButton.Click += new System.EventHandler(this.SetKeycodeButton_Click);
            // 
            // KeycodeTextBox
            // 
            this.KeycodeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.KeycodeTextBox.Enabled = false;
            this.KeycodeTextBox.Location = new System.Drawing.Point(81, 37);
            this.KeycodeTextBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.KeycodeTextBox.Name = "KeycodeTextBox";
            this.KeycodeTextBox.Size = new System.Drawing.Size(240, 22);
            this.KeycodeTextBox.TabIndex = 7;
            this.KeycodeTextBox.Text = "0000-0000-0000-0000-0000";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 17);
            this.label3.TabIndex = 8;
            this.label3.Text = "Keycode:";
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusBarLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 607);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(686, 26);
            this.statusStrip1.TabIndex = 14;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // StatusBarLabel
            // 
            this.StatusBarLabel.Name = "StatusBarLabel";
            this.StatusBarLabel.Size = new System.Drawing.Size(72, 20);
            this.StatusBarLabel.Text = "Loading...";
            // 
            // ServiceStatusTimer
            // 
            this.ServiceStatusTimer.Enabled = true;
            this.ServiceStatusTimer.Interval = 2000;
            this.ServiceStatusTimer.Tick += new System.EventHandler(this.ServiceStatusTimer_Tick);
            // 
            // BannerPictureBox
            // 
            this.BannerPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("BannerPictureBox.Image")));
            this.BannerPictureBox.Location = new System.Drawing.Point(0, 3);
            this.BannerPictureBox.Name = "BannerPictureBox";
            this.BannerPictureBox.Size = new System.Drawing.Size(685, 82);
            this.BannerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.BannerPictureBox.TabIndex = 27;
            this.BannerPictureBox.TabStop = false;
            // 
            // LogOutputTextBox
            // 
            this.LogOutputTextBox.BackColor = System.Drawing.Color.Black;
            this.LogOutputTextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LogOutputTextBox.ForeColor = System.Drawing.Color.White;
            this.LogOutputTextBox.HideSelection = false;
            this.LogOutputTextBox.Location = new System.Drawing.Point(12, 310);
            this.LogOutputTextBox.Name = "LogOutputTextBox";
            this.LogOutputTextBox.ReadOnly = true;
            this.LogOutputTextBox.Size = new System.Drawing.Size(662, 251);
            this.LogOutputTextBox.TabIndex = 28;
            this.LogOutputTextBox.Text = "Leak Prevention log output will appear here...";
            this.LogOutputTextBox.WordWrap = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 290);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 17);
            this.label1.TabIndex = 29;
            this.label1.Text = "Leak Prevention Log Output";
            // 
            // ViewPreventedLeaksButton
            // 
            this.ViewPreventedLeaksButton.Location = new System.Drawing.Point(12, 567);
            this.ViewPreventedLeaksButton.Name = "ViewPreventedLeaksButton";
            this.ViewPreventedLeaksButton.Size = new System.Drawing.Size(234, 37);
            this.ViewPreventedLeaksButton.TabIndex = 30;
            this.ViewPreventedLeaksButton.Text = "View Prevented Leaks Log";
            this.ViewPreventedLeaksButton.UseVisualStyleBackColor = true;
            this.ViewPreventedLeaksButton.Click += new System.EventHandler(this.ViewPreventedLeaksButton_Click);
            // 
            // ViewDohDetectionsButton
            // 
            this.ViewDohDetectionsButton.Location = new System.Drawing.Point(439, 567);
            this.ViewDohDetectionsButton.Name = "ViewDohDetectionsButton";
            this.ViewDohDetectionsButton.Size = new System.Drawing.Size(234, 37);
            this.ViewDohDetectionsButton.TabIndex = 31;
            this.ViewDohDetectionsButton.Text = "View DoH Detections Log";
            this.ViewDohDetectionsButton.UseVisualStyleBackColor = true;
            this.ViewDohDetectionsButton.Click += new System.EventHandler(this.ViewDohDetectionsButton_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.KeycodeTextBox);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.SetKeycodeButton);
            this.groupBox4.Location = new System.Drawing.Point(12, 91);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(432, 90);
            this.groupBox4.TabIndex = 32;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Configure Beta Test";
            // 
            // PreventLeaksCheckBox
            // 
            this.PreventLeaksCheckBox.AutoSize = true;
            this.PreventLeaksCheckBox.Location = new System.Drawing.Point(490, 60);
            this.PreventLeaksCheckBox.Name = "PreventLeaksCheckBox";
            this.PreventLeaksCheckBox.Size = new System.Drawing.Size(121, 21);
            this.PreventLeaksCheckBox.TabIndex = 20;
            this.PreventLeaksCheckBox.Text = "Leak Prevention";
            this.PreventLeaksCheckBox.UseVisualStyleBackColor = true;
            this.PreventLeaksCheckBox.CheckedChanged += new System.EventHandler(this.PreventLeaksCheckBox_CheckedChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(686, 633);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.ViewDohDetectionsButton);
            this.Controls.Add(this.ViewPreventedLeaksButton);
            this.Controls.Add(this.UploadFeedbackButton);
            this.Controls.Add(this.LeakproofButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LogOutputTextBox);
            this.Controls.Add(this.BannerPictureBox);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.Text = "Belnetia DNS Beta Runner";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MainForm_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BannerPictureBox)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button InstallButton;
        private System.Windows.Forms.Button LeakSettingsButton;
        private System.Windows.Forms.Button UploadFeedbackButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox VersionTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox KeycodeTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button SetKeycodeButton;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel StatusBarLabel;
        private System.Windows.Forms.Timer ServiceStatusTimer;
        private System.Windows.Forms.Button LeakproofButton;
        private System.Windows.Forms.RichTextBox LogOutputTextBox;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.PictureBox BannerPictureBox;
        private System.Windows.Forms.Button ViewPreventedLeaksButton;
        private System.Windows.Forms.Button ViewDohDetectionsButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel FilteringStatusLink;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button FilteringButton;
        private System.Windows.Forms.CheckBox PreventLeaksCheckBox;
    }
}
