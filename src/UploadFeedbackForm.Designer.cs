using System.Windows.Forms;

namespace BetaRunner
{
    partial class UploadFeedbackForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox FeedbackTextBox;
        private System.Windows.Forms.Button TheCancelButton;
        private System.Windows.Forms.Button UploadButton;
        private System.Windows.Forms.Label StatusLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadFeedbackForm));
            FeedbackTextBox = new TextBox();
            TheCancelButton = new Button();
            UploadButton = new Button();
            StatusLabel = new Label();

            SuspendLayout();
            // 
            // FeedbackTextBox
            // 
            FeedbackTextBox.AcceptsReturn = true;
            FeedbackTextBox.AcceptsTab = true;
            FeedbackTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            FeedbackTextBox.Location = new System.Drawing.Point(11, 47);
            FeedbackTextBox.Margin = new Padding(3, 2, 3, 2);
            FeedbackTextBox.Multiline = true;
            FeedbackTextBox.Name = "FeedbackTextBox";
            FeedbackTextBox.ScrollBars = ScrollBars.Both;
            FeedbackTextBox.Size = new System.Drawing.Size(733, 394);
            FeedbackTextBox.TabIndex = 1;
            FeedbackTextBox.TextChanged += FeedbackTextBox_TextChanged;
            // 
            // TheCancelButton
            // 
            TheCancelButton.DialogResult = DialogResult.Cancel;
            TheCancelButton.Location = new System.Drawing.Point(12, 10);
            TheCancelButton.Margin = new Padding(3, 2, 3, 2);
            TheCancelButton.Name = "TheCancelButton";
            TheCancelButton.Size = new System.Drawing.Size(109, 33);
            TheCancelButton.TabIndex = 2;
            TheCancelButton.Text = "Cancel";
            TheCancelButton.UseVisualStyleBackColor = true;
            TheCancelButton.Click += CancelButton_Click;
            // 
            // UploadButton
            // 
            UploadButton.Location = new System.Drawing.Point(553, 10);
            UploadButton.Margin = new Padding(3, 2, 3, 2);
            UploadButton.Name = "UploadButton";
            UploadButton.Size = new System.Drawing.Size(191, 33);
            UploadButton.TabIndex = 3;
            UploadButton.Text = "Send Feedback";
            UploadButton.UseVisualStyleBackColor = true;
            UploadButton.Click += UploadButton_Click;
            // 
            // StatusLabel
            //
            StatusLabel.Location = new System.Drawing.Point(235, 14);
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new System.Drawing.Size(226, 25);
            StatusLabel.TabIndex = 4;
            StatusLabel.Text = "    Recording feedback...";
            StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            StatusLabel.Visible = false;
            // 
            // UploadFeedbackForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(754, 452);
            Controls.Add(StatusLabel);
            Controls.Add(UploadButton);
            Controls.Add(TheCancelButton);
            Controls.Add(FeedbackTextBox);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(3, 2, 3, 2);
            Name = "UploadFeedbackForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Send Belnetia DNS Beta Feedback";
            FormClosing += UploadFeedbackForm_FormClosing;
            ResumeLayout(false);
            PerformLayout();


        }

        #endregion
    }
}
