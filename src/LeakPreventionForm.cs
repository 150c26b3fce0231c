/*
 * A dialog for editing the DNS leak prevention settings. The constructor loads LeakSettings and
 * shows its three flags, with the excluded addresses joined by semicolons. OK builds a new
 * LeakSettings from the controls and saves it. Cancel closes through the designer's
 * DialogResult.Cancel without saving anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BetaRunner
{
	public class LeakPreventionForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox StandardDnsCheckBox;
		private System.Windows.Forms.CheckBox DotCheckBox;
		private System.Windows.Forms.CheckBox DohCheckBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox ExcludedAddressesTextBox;
		private System.Windows.Forms.Button TheOkayButton;
		private System.Windows.Forms.Button TheCancelButton;

		public LeakPreventionForm()
		{
			InitializeComponent();

			var settings = LeakSettings.GetSettings();
			StandardDnsCheckBox.Checked = settings.StandardDnsPreventEnabled;
			DotCheckBox.Checked = settings.DotPreventEnabled;
			DohCheckBox.Checked = settings.DohPreventEnabled;
			ExcludedAddressesTextBox.Text = string.Join(";", settings.ExcludedAddresses);
		}

		private void TheOkayButton_Click(object sender, EventArgs e)
		{
			try
			{
				// A fresh object is built rather than changing the loaded one. Only these four
				// properties come from the form, and any other property is saved as a new
				// LeakSettings starts.
				new LeakSettings()
				{
					StandardDnsPreventEnabled = StandardDnsCheckBox.Checked,
					DotPreventEnabled = DotCheckBox.Checked,
					DohPreventEnabled = DohCheckBox.Checked,
					ExcludedAddresses = ExcludedAddressesTextBox.Text.Split(';').Select(a => a.Trim()).Where(a => a != "").ToList()
				}.Save();

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception exp)
			{
				// If saving fails, the dialog stays open with the user's edits.
				Utils.HandleExp(exp);
			}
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
            this.StandardDnsCheckBox = new System.Windows.Forms.CheckBox();
            this.DotCheckBox = new System.Windows.Forms.CheckBox();
            this.DohCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ExcludedAddressesTextBox = new System.Windows.Forms.TextBox();
            this.TheOkayButton = new System.Windows.Forms.Button();
            this.TheCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // StandardDnsCheckBox
            // 
            this.StandardDnsCheckBox.AutoSize = true;
            this.StandardDnsCheckBox.Location = new System.Drawing.Point(15, 15);
            this.StandardDnsCheckBox.Name = "StandardDnsCheckBox";
            this.StandardDnsCheckBox.Size = new System.Drawing.Size(240, 21);
            this.StandardDnsCheckBox.TabIndex = 0;
            this.StandardDnsCheckBox.Text = "Prevent Standard DNS Leaks";
            this.StandardDnsCheckBox.UseVisualStyleBackColor = true;
            // 
            // DotCheckBox
            // 
            this.DotCheckBox.AutoSize = true;
            this.DotCheckBox.Location = new System.Drawing.Point(15, 42);
            this.DotCheckBox.Name = "DotCheckBox";
            this.DotCheckBox.Size = new System.Drawing.Size(240, 21);
            this.DotCheckBox.TabIndex = 1;
            this.DotCheckBox.Text = "Prevent DNS over TLS (DoT) Leaks";
            this.DotCheckBox.UseVisualStyleBackColor = true;
            // 
            // DohCheckBox
            // 
            this.DohCheckBox.AutoSize = true;
            this.DohCheckBox.Location = new System.Drawing.Point(15, 69);
            this.DohCheckBox.Name = "DohCheckBox";
            this.DohCheckBox.Size = new System.Drawing.Size(240, 21);
            this.DohCheckBox.TabIndex = 2;
            this.DohCheckBox.Text = "Prevent DNS over HTTPS (DoH) Leaks";
            this.DohCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "Excluded Addresses (separated by ;):";
            // 
            // ExcludedAddressesTextBox
            // 
            this.ExcludedAddressesTextBox.Location = new System.Drawing.Point(15, 123);
            this.ExcludedAddressesTextBox.Name = "ExcludedAddressesTextBox";
            this.ExcludedAddressesTextBox.Size = new System.Drawing.Size(443, 22);
            this.ExcludedAddressesTextBox.TabIndex = 4;
            // 
            // TheOkayButton
            // 
            this.TheOkayButton.Location = new System.Drawing.Point(391, 160);
            this.TheOkayButton.Name = "TheOkayButton";
            this.TheOkayButton.Size = new System.Drawing.Size(67, 35);
            this.TheOkayButton.TabIndex = 5;
            this.TheOkayButton.Text = "OK";
            this.TheOkayButton.UseVisualStyleBackColor = true;
            this.TheOkayButton.Click += new System.EventHandler(this.TheOkayButton_Click);
            // 
            // TheCancelButton
            // 
            this.TheCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.TheCancelButton.Location = new System.Drawing.Point(15, 160);
            this.TheCancelButton.Name = "TheCancelButton";
            this.TheCancelButton.Size = new System.Drawing.Size(67, 35);
            this.TheCancelButton.TabIndex = 6;
            this.TheCancelButton.Text = "Cancel";
            this.TheCancelButton.UseVisualStyleBackColor = true;
            // 
            // LeakPreventionForm
            // 
            this.AcceptButton = this.TheOkayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.TheCancelButton;
            this.ClientSize = new System.Drawing.Size(477, 210);
            this.Controls.Add(this.StandardDnsCheckBox);
            this.Controls.Add(this.DotCheckBox);
            this.Controls.Add(this.DohCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ExcludedAddressesTextBox);
            this.Controls.Add(this.TheOkayButton);
            this.Controls.Add(this.TheCancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LeakPreventionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DNS Leak Prevention Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
