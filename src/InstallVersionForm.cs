/*
 * A dialog that lists the agent installer versions from the net-state document and installs or
 * uninstalls the agent through msiexec. The constructor downloads that list and fills the list box
 * in the same order, so a list index is also an index into m_versions. It also marks every listed
 * version as seen in the app state. Install downloads the selected installer, checks its MD5
 * against the listed value, runs a quiet msiexec install with the agent keycode and then calls
 * Betanator.Betanate. Uninstall runs msiexec /x for the installed version. Both close with
 * DialogResult.OK on success, and any exception goes to Utils.HandleExp with the form left open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace BetaRunner
{
	public class InstallVersionForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox VersionsListBox;
		private System.Windows.Forms.Button InstallButton;
		private System.Windows.Forms.Button UninstallButton;
		private System.Windows.Forms.Button TheCancelButton;
		private System.Windows.Forms.Label StatusLabel;

		/// <summary>
		/// Set once msiexec has run, so the caller knows the installed agent may have changed.
		/// </summary>
		public bool DidUnOrInstallAgent { get; private set; }

		/// <summary>
		/// Holds the same entries, in the same order, as VersionsListBox, so InstallButton_Click
		/// can index it with SelectedIndex.
		/// </summary>
		private List<Version> m_versions;

		public InstallVersionForm()
		{
			InitializeComponent();

			// The document is downloaded each time the form is built, and nothing here catches a
			// failed download, so it throws out of the constructor.
			m_versions = NetState.GetNetState().agentVersions;

			// Every listed version counts as seen, so the new-agent prompt does not ask about it
			// again.
			var state = AppState.GetAppState();
			foreach (var info in m_versions)
			{
				VersionsListBox.Items.Add(info.version);
				if (!state.SeenAgents.Contains(info.version))
					state.SeenAgents.Add(info.version);
			}
			// Saved once after the loop, even when no version was new.
			state.Save();

			if (VersionsListBox.Items.Count > 0)
				VersionsListBox.SelectedIndex = 0;
			// With an empty list nothing is selected and Install stays disabled, so the -1
			// SelectedIndex is not reached through this button.
			InstallButton.Enabled = VersionsListBox.Items.Count > 0;
			// Checked only once, at construction; the button does not follow later installs until
			// a new form is made.
			UninstallButton.Enabled = Utils.IsAgentInstalled;
		}

		void ShowStatus(string msg)
		{
			RunnerLog.Log(msg);
			StatusLabel.Text = msg;
			// Refresh repaints at once, because the click handlers block the UI thread through the
			// download and msiexec, and the label would otherwise not update until they return.
			StatusLabel.Refresh();
		}

		/// <summary>
		/// Runs msiexec hidden and waits for it to exit. The exit code is only logged. The flag is
		/// set whatever the exit code is, but it stays unset if Process.Start throws.
		/// </summary>
		void RunMsiexec(string arguments)
		{
			ProcessStartInfo si = new ProcessStartInfo();
				si.FileName = "msiexec.exe";
				si.Arguments = arguments;
				si.UseShellExecute = false;
				si.CreateNoWindow = true;
			using (var p = Process.Start(si)) {
				p.WaitForExit();
				RunnerLog.Log($"InstallVersionForm: msiexec.exe {arguments} Result: {p.ExitCode}");
			}
			DidUnOrInstallAgent = true;
		}

		private void InstallButton_Click(object sender, EventArgs e)
		{
			try
			{
				var info = m_versions[VersionsListBox.SelectedIndex];
				string msiPath = Utils.GetAgentMsiFilePath(info.version);

				ShowStatus("Downloading DNS Agent " + info.version + "...");
				using (var client = new WebClient())
				{
					client.DownloadFile(info.url, msiPath);
				}
				ShowStatus("Validating DNS Agent installer...");
				// On a mismatch it returns before msiexec runs, and the downloaded file is left at
				// msiPath.
				if (Utils.Md5File(msiPath) != info.md5)
				{
					RunnerLog.ShowLog("File downloaded does not match file on server.  Please try again.");
					return;
				}

				ShowStatus("Installing DNS Agent " + info.version + "...");
				// /qn runs the install with no UI, and KEYCODE is passed as an installer property
				// on the command line.
				RunMsiexec("/i \"" + msiPath + "\" /qn KEYCODE=" + Keycodes.GetAgentKeycode());
				// Runs only after msiexec has exited, whatever its exit code.
				Betanator.Betanate();

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception exp)
			{
				Utils.HandleExp(exp);
			}
		}

		private void UninstallButton_Click(object sender, EventArgs e)
		{
			try
			{
				ShowStatus("Uninstalling DNS Agent " + Utils.InstalledAgentVersion + "...");
				// Passes the path that GetAgentMsiFilePath gives for the installed version, which
				// is the same path Install downloads to for that version.
				RunMsiexec("/x \"" + Utils.GetAgentMsiFilePath(Utils.InstalledAgentVersion) + "\" /qn");

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception exp)
			{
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
            this.label1 = new System.Windows.Forms.Label();
            this.VersionsListBox = new System.Windows.Forms.ListBox();
            this.InstallButton = new System.Windows.Forms.Button();
            this.UninstallButton = new System.Windows.Forms.Button();
            this.TheCancelButton = new System.Windows.Forms.Button();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "DNS Agent Versions:";
            // 
            // VersionsListBox
            // 
            this.VersionsListBox.ItemHeight = 16;
            this.VersionsListBox.Location = new System.Drawing.Point(15, 35);
            this.VersionsListBox.Name = "VersionsListBox";
            this.VersionsListBox.Size = new System.Drawing.Size(300, 116);
            this.VersionsListBox.TabIndex = 1;
            // 
            // InstallButton
            // 
            this.InstallButton.Location = new System.Drawing.Point(330, 35);
            this.InstallButton.Name = "InstallButton";
            this.InstallButton.Size = new System.Drawing.Size(110, 32);
            this.InstallButton.TabIndex = 2;
            this.InstallButton.Text = "Install";
            this.InstallButton.UseVisualStyleBackColor = true;
            this.InstallButton.Click += new System.EventHandler(this.InstallButton_Click);
            // 
            // UninstallButton
            // 
            this.UninstallButton.Location = new System.Drawing.Point(330, 77);
            this.UninstallButton.Name = "UninstallButton";
            this.UninstallButton.Size = new System.Drawing.Size(110, 32);
            this.UninstallButton.TabIndex = 3;
            this.UninstallButton.Text = "Uninstall";
            this.UninstallButton.UseVisualStyleBackColor = true;
            this.UninstallButton.Click += new System.EventHandler(this.UninstallButton_Click);
            // 
            // TheCancelButton
            // 
            this.TheCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.TheCancelButton.Location = new System.Drawing.Point(330, 119);
            this.TheCancelButton.Name = "TheCancelButton";
            this.TheCancelButton.Size = new System.Drawing.Size(110, 32);
            this.TheCancelButton.TabIndex = 4;
            this.TheCancelButton.Text = "Close";
            this.TheCancelButton.UseVisualStyleBackColor = true;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(12, 160);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(428, 20);
            this.StatusLabel.TabIndex = 5;
            // 
            // InstallVersionForm
            // 
            this.AcceptButton = this.InstallButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.TheCancelButton;
            this.ClientSize = new System.Drawing.Size(455, 190);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.VersionsListBox);
            this.Controls.Add(this.InstallButton);
            this.Controls.Add(this.UninstallButton);
            this.Controls.Add(this.TheCancelButton);
            this.Controls.Add(this.StatusLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallVersionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Install Belnetia DNS Agent";
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
