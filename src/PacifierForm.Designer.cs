using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BetaRunner
{
	public class PacifierForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private TextBox StatusTextBox;

		[DllImport("user32.dll")]
		static extern bool HideCaret(IntPtr hWnd);

		public PacifierForm()
		{
			InitializeComponent();
			StatusTextBox.GotFocus += (sender, args) => {
				HideCaret(StatusTextBox.Handle);
			};
		}

		public void UpdateStatus(string msg)
		{
			this.StatusTextBox.Text = msg;
			Application.DoEvents();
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
            StatusTextBox = new TextBox();
            SuspendLayout();
            // 
            // StatusTextBox
            // 
            StatusTextBox.BackColor = System.Drawing.SystemColors.Control;
            StatusTextBox.BorderStyle = BorderStyle.None;
            StatusTextBox.Cursor = Cursors.Arrow;
            StatusTextBox.Location = new Point(12, 31);
            StatusTextBox.Multiline = true;
            StatusTextBox.Name = "StatusTextBox";
            StatusTextBox.ReadOnly = true;
            StatusTextBox.Size = new Size(247, 25);
            StatusTextBox.TabIndex = 0;
            StatusTextBox.Text = "Loading...";
            StatusTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // PacifierForm
            // 
            AutoScaleDimensions = new SizeF(120F, 120F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(271, 97);
            ControlBox = false;
            Controls.Add(StatusTextBox);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PacifierForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Please wait...";
            ResumeLayout(false);
            PerformLayout();

		}

		#endregion
	}
}
