/*
 * Collects free-text feedback, appends it with a timestamp to the runner feedback file, copies
 * that file to the agent feedback path and uploads a package tagged "FeedbackRecorded". m_dirty
 * marks text changed since the last successful recording, and m_close marks closes started by the
 * buttons. Every close path, whether button or title bar, ends in FormClosing, which asks through
 * OnBeforeClose about unsent feedback unless a button already handled it.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace BetaRunner
{
    public partial class UploadFeedbackForm : Form
    {
        /// <summary>
        /// Set on every text change and cleared only after a successful recording; together with
        /// non-empty text it triggers the unsent-feedback prompt.
        /// </summary>
        private bool m_dirty;
        /// <summary>
        /// Set just before the buttons call Close, so FormClosing does not prompt a second time.
        /// </summary>
        private bool m_close;

        public UploadFeedbackForm()
        {
            InitializeComponent();
        }

        private bool RecordFeedback()
        {
            try
            {
                // Both buttons stay disabled for the whole send; FormClosing reads
                // UploadButton.Enabled to refuse closing meanwhile, and the finally block
                // re-enables them.
                TheCancelButton.Enabled = false;
                UploadButton.Enabled = false;

                string file_txt = "";
                if (File.Exists(Utils.RunnerFeedbackFilePath))
                {
                    file_txt = File.ReadAllText(Utils.RunnerFeedbackFilePath, Encoding.UTF8);
                }
                // Earlier entries are trimmed and followed by one blank line, so the file becomes
                // "old entry", a blank line, the timestamp line, then the new text.
                if (file_txt != "")
                {
                    file_txt = file_txt.Trim() + "\r\n\r\n";
                }
                file_txt = file_txt + DateTime.Now.ToString() + "\r\n";
                file_txt = file_txt + FeedbackTextBox.Text + "\r\n";
                File.WriteAllText(Utils.RunnerFeedbackFilePath, file_txt, Encoding.UTF8);
                File.Copy(Utils.RunnerFeedbackFilePath, Utils.AgentFeedbackFilePath, true);    // Make the upload feedback note appear as a note from the user 

                RunnerLog.Log("Recording feedback");
                StatusLabel.Text = "Recording feedback...";
                StatusLabel.Visible = true;
                // Pumps pending window messages so the label repaints before the synchronous
                // upload call.
                Application.DoEvents();
                PackageUploader.UploadPackage((string msg) =>
                {
                    RunnerLog.Log(msg);
                    // Every message is logged, but only those starting with "zip" or "upload" are
                    // shown, each held for 1.5 seconds.
                    if (msg.StartsWith("zip", StringComparison.OrdinalIgnoreCase) || 
                        msg.StartsWith("upload", StringComparison.OrdinalIgnoreCase))
                    {
                        StatusLabel.Text = msg;
                        Thread.Sleep(1500);
                    }
                    Application.DoEvents();
                }, "FeedbackRecorded");
                RunnerLog.Log("Recording feedback: Done");
                StatusLabel.Text = "";
                Application.DoEvents();

                MessageBox.Show("Thank you for your feedback!");
                m_dirty = false;
                return true;
            }
            catch (Exception e)
            {
                Utils.HandleExp(e);
                // Returning false keeps the form open and leaves m_dirty set.
                return false;
            }
            finally
            {
                UploadButton.Enabled = true;
                TheCancelButton.Enabled = true;
            }
        }

        bool OnBeforeClose()
        {
            // Empty or unchanged text closes without asking; No closes without saving, Yes records
            // then allows the close, Cancel keeps the form open.
            if (FeedbackTextBox.Text != "" && m_dirty)
            {
                var res = MessageBox.Show("There is unsent feedback.  Save now?", "Unsent Feedback", MessageBoxButtons.YesNoCancel);
                if (res == DialogResult.Yes)
                {
                    RecordFeedback();
                    return true;
                }
                else if (res == DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }
        private void UploadButton_Click(object sender, EventArgs e)
        {
            if (RecordFeedback())
            {
                DialogResult = DialogResult.OK;
                m_close = true;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (OnBeforeClose())
            {
                DialogResult = DialogResult.Cancel;
                m_close = true;
                Close();
            }
            else
            {
                // Undoes the Cancel result the button itself assigns, which would otherwise close
                // the modal dialog.
                DialogResult = DialogResult.None;
            }
        }

        private void UploadFeedbackForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers closes not made through the buttons, such as the title bar; while feedback
            // is being sent (Send disabled) the form stays open.
            if (!UploadButton.Enabled || (!m_close && !OnBeforeClose()))
            {
                e.Cancel = true;
            }
        }

        private void FeedbackTextBox_TextChanged(object sender, EventArgs e)
        {
            m_dirty = true;
        }
    }
}
