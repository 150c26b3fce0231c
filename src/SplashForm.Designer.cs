using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BetaRunner
{
	public class SplashForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox SplashPictureBox;
		private System.Windows.Forms.TextBox BlurbTextBox;
		private System.Windows.Forms.LinkLabel BetaGuideLinkLabel;
		private System.Windows.Forms.PictureBox SplashButtonPictureBox;

		public SplashForm()
		{
			InitializeComponent();
		}

		private void SplashButtonPictureBox_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void SplashForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}

		private void BetaGuideLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(new ProcessStartInfo()
			{
                FileName = "https://downloads.example/dns/beta/betarunnerguide.4.4.pdf",
				UseShellExecute = true
			});
		}

		private void SplashForm_Load(object sender, EventArgs e)
		{
			this.BlurbTextBox.Select(0, 0);
		}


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this.SplashPictureBox = new System.Windows.Forms.PictureBox();
            this.BlurbTextBox = new System.Windows.Forms.TextBox();
            this.BetaGuideLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SplashButtonPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.SplashPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplashButtonPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // SplashPictureBox
            // 
            this.SplashPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("SplashPictureBox.Image")));
            this.SplashPictureBox.Location = new System.Drawing.Point(0, -3);
            this.SplashPictureBox.Name = "SplashPictureBox";
            this.SplashPictureBox.Size = new System.Drawing.Size(1064, 514);
            this.SplashPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.SplashPictureBox.TabIndex = 0;
            this.SplashPictureBox.TabStop = false;
            // 
            // BlurbTextBox
            // 
            this.BlurbTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.BlurbTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BlurbTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BlurbTextBox.Location = new System.Drawing.Point(12, 517);
            this.BlurbTextBox.Multiline = true;
            this.BlurbTextBox.Name = "BlurbTextBox";
            this.BlurbTextBox.ReadOnly = true;
            this.BlurbTextBox.Size = new System.Drawing.Size(684, 68);
            this.BlurbTextBox.TabIndex = 4;
            this.BlurbTextBox.TabStop = false;
            this.BlurbTextBox.Text = resources.GetString("BlurbTextBox.Text");
            // 
            // BetaGuideLinkLabel
            // 
            this.BetaGuideLinkLabel.AutoSize = true;
            this.BetaGuideLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetaGuideLinkLabel.Location = new System.Drawing.Point(729, 538);
            this.BetaGuideLinkLabel.Name = "BetaGuideLinkLabel";
            this.BetaGuideLinkLabel.Size = new System.Drawing.Size(133, 29);
            this.BetaGuideLinkLabel.TabIndex = 3;
            this.BetaGuideLinkLabel.TabStop = true;
            this.BetaGuideLinkLabel.Text = "Beta Guide";
            this.BetaGuideLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.BetaGuideLinkLabel_LinkClicked);
            // 
            // SplashButtonPictureBox
            // 
            this.SplashButtonPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("SplashButtonPictureBox.Image")));
            this.SplashButtonPictureBox.Location = new System.Drawing.Point(907, 528);
            this.SplashButtonPictureBox.Name = "SplashButtonPictureBox";
            this.SplashButtonPictureBox.Size = new System.Drawing.Size(144, 48);
            this.SplashButtonPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.SplashButtonPictureBox.TabIndex = 1;
            this.SplashButtonPictureBox.TabStop = false;
            this.SplashButtonPictureBox.Click += new System.EventHandler(this.SplashButtonPictureBox_Click);
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1063, 592);
            this.Controls.Add(this.BetaGuideLinkLabel);
            this.Controls.Add(this.BlurbTextBox);
            this.Controls.Add(this.SplashButtonPictureBox);
            this.Controls.Add(this.SplashPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "SplashForm";
            this.Text = "Belnetia DNS Leak Prevention Beta";
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SplashForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.SplashPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplashButtonPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
