using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace BetaRunner
{
	public class TestForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox AddressesTextBox;
		private System.Windows.Forms.Button RunTestButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox CloudflareCheckbox;
		private System.Windows.Forms.CheckBox Quad9Checkbox;
		private System.Windows.Forms.CheckBox GoogleCheckbox;
		private System.Windows.Forms.GroupBox groupBox1;

		public List<string> Servers = new List<string>();

		public TestForm()
		{
			InitializeComponent();
		}

		private void RunTestButton_Click(object sender, EventArgs e)
		{
			Servers.Clear();

			if (CloudflareCheckbox.Checked)
			{
				Servers.Add("1.1.1.1");
			}

			if (GoogleCheckbox.Checked)
			{
				Servers.Add("8.8.8.8");
			}

			if (Quad9Checkbox.Checked)
			{
				Servers.Add("9.9.9.9");
			}

			foreach (var server in AddressesTextBox.Text.Split(new char[] { ' ', ',' }))
			{
				var trimmed = server.Trim();
				if (trimmed.Length > 0)
				{
					IPAddress addr;
					if (!IPAddress.TryParse(trimmed, out addr))
					{
						var hostnameValid = true;
						foreach (var chr in trimmed)
						{
							if (!Char.IsLetterOrDigit(chr) && chr != '.' && chr != '-')
							{
								hostnameValid = false;
								break;
							}
						}

						if (!hostnameValid)
						{
							RunnerLog.ShowLog($"Invalid server: {trimmed}");
							return;
						}
					}

					Servers.Add(trimmed);
				}
			}

			if (Servers.Count == 0)
			{
				RunnerLog.ShowLog($"Please enter DNS servers to test with");
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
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
            this.AddressesTextBox = new System.Windows.Forms.TextBox();
            this.RunTestButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.CloudflareCheckbox = new System.Windows.Forms.CheckBox();
            this.Quad9Checkbox = new System.Windows.Forms.CheckBox();
            this.GoogleCheckbox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // AddressesTextBox
            // 
            this.AddressesTextBox.Location = new System.Drawing.Point(179, 12);
            this.AddressesTextBox.Name = "AddressesTextBox";
            this.AddressesTextBox.Size = new System.Drawing.Size(279, 22);
            this.AddressesTextBox.TabIndex = 0;
            // 
            // RunTestButton
            // 
            this.RunTestButton.Location = new System.Drawing.Point(283, 113);
            this.RunTestButton.Name = "RunTestButton";
            this.RunTestButton.Size = new System.Drawing.Size(175, 32);
            this.RunTestButton.TabIndex = 4;
            this.RunTestButton.Text = "Run Test";
            this.RunTestButton.UseVisualStyleBackColor = true;
            this.RunTestButton.Click += new System.EventHandler(this.RunTestButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(163, 17);
            this.label2.TabIndex = 7;
            this.label2.Text = "Specify Servers to Test: ";
            // 
            // CloudflareCheckbox
            // 
            this.CloudflareCheckbox.AutoSize = true;
            this.CloudflareCheckbox.Location = new System.Drawing.Point(6, 21);
            this.CloudflareCheckbox.Name = "CloudflareCheckbox";
            this.CloudflareCheckbox.Size = new System.Drawing.Size(152, 21);
            this.CloudflareCheckbox.TabIndex = 1;
            this.CloudflareCheckbox.Text = "Cloudflare (1.1.1.1)";
            this.CloudflareCheckbox.UseVisualStyleBackColor = true;
            // 
            // Quad9Checkbox
            // 
            this.Quad9Checkbox.AutoSize = true;
            this.Quad9Checkbox.Location = new System.Drawing.Point(304, 21);
            this.Quad9Checkbox.Name = "Quad9Checkbox";
            this.Quad9Checkbox.Size = new System.Drawing.Size(135, 21);
            this.Quad9Checkbox.TabIndex = 3;
            this.Quad9Checkbox.Text = "Quad 9 (9.9.9.9)";
            this.Quad9Checkbox.UseVisualStyleBackColor = true;
            // 
            // GoogleCheckbox
            // 
            this.GoogleCheckbox.AutoSize = true;
            this.GoogleCheckbox.Location = new System.Drawing.Point(164, 21);
            this.GoogleCheckbox.Name = "GoogleCheckbox";
            this.GoogleCheckbox.Size = new System.Drawing.Size(134, 21);
            this.GoogleCheckbox.TabIndex = 2;
            this.GoogleCheckbox.Text = "Google (8.8.8.8)";
            this.GoogleCheckbox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CloudflareCheckbox);
            this.groupBox1.Controls.Add(this.GoogleCheckbox);
            this.groupBox1.Controls.Add(this.Quad9Checkbox);
            this.groupBox1.Location = new System.Drawing.Point(15, 54);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(443, 53);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Or Choose Common Servers";
            // 
            // TestForm
            // 
            this.AcceptButton = this.RunTestButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(477, 156);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.RunTestButton);
            this.Controls.Add(this.AddressesTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DNS Leak Prevention Test";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
