/*
 * Modal dialog that asks for a keycode and returns the accepted value through the public Keycode
 * field. The constructor fills the text box, using the demo keycode name when Utils.IsWsaInstalled
 * is false and the given keycode is blank or matches the network state's demo key. OK passes the
 * trimmed text to Keycodes.GetNewKeycode and closes only if that returns non-null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json;

namespace BetaRunner
{
    public class KeycodeForm : Form
    {
        public KeycodeForm(string keycode)
        {
            this.InitializeComponent();
            var netState = NetState.GetNetState();
            var demokeycode = netState.demoKey;
            if (!Utils.IsWsaInstalled && (Utils.IsDemoKeycode(keycode, demokeycode) || string.IsNullOrWhiteSpace(keycode)))
            {
                keycode = Utils.DemoKeycodeName;
            }
            this.Keycode = keycode;
            this.KeycodeTextBox.Text = this.Keycode;
        }

        private void OkayButton_Click(object sender, EventArgs e)
        {
            string newKeycode = Keycodes.GetNewKeycode(this.KeycodeTextBox.Text.Trim());
            if (newKeycode == null)
            {
                // The OK button's own DialogResult has already set the form's result to OK before
                // this handler runs, so resetting it to None keeps the dialog open for correction.
                this.DialogResult = DialogResult.None;
                return;
            }
            this.Keycode = newKeycode;
            this.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void TheCancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void BetaGuideLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Utils.ShowHelp();
        }

        private void InitializeComponent()
        {
            KeycodeTextBox = new TextBox();
            TheOkayButton = new Button();
            TheCancelButton = new Button();
            label1 = new Label();
            textBox1 = new TextBox();
            BetaGuideLinkLabel = new LinkLabel();
            SuspendLayout();
            // 
            // KeycodeTextBox
            // 
            KeycodeTextBox.Location = new Point(12, 56);
            KeycodeTextBox.Margin = new Padding(3, 2, 3, 2);
            KeycodeTextBox.Name = "KeycodeTextBox";
            KeycodeTextBox.Size = new Size(439, 22);
            KeycodeTextBox.TabIndex = 0;
            // 
            // TheOkayButton
            // 
            TheOkayButton.DialogResult = DialogResult.OK;
            TheOkayButton.Location = new Point(384, 150);
            TheOkayButton.Margin = new Padding(3, 2, 3, 2);
            TheOkayButton.Name = "TheOkayButton";
            TheOkayButton.Size = new Size(67, 35);
            TheOkayButton.TabIndex = 1;
            TheOkayButton.Text = "OK";
            TheOkayButton.UseVisualStyleBackColor = true;
            TheOkayButton.Click += OkayButton_Click;
            // 
            // TheCancelButton
            // 
            TheCancelButton.DialogResult = DialogResult.Cancel;
            TheCancelButton.Location = new Point(12, 150);
            TheCancelButton.Margin = new Padding(3, 2, 3, 2);
            TheCancelButton.Name = "TheCancelButton";
            TheCancelButton.Size = new Size(67, 35);
            TheCancelButton.TabIndex = 2;
            TheCancelButton.Text = "Cancel";
            TheCancelButton.UseVisualStyleBackColor = true;
            TheCancelButton.Click += TheCancelButton_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(9, 22);
            label1.Name = "label1";
            label1.Size = new Size(385, 17);
            label1.TabIndex = 3;
            label1.Text = "Enter Belnetia Site Key or leave blank if you don’t have one";
            // 
            // textBox1
            // 
            textBox1.BackColor = SystemColors.Control;
            textBox1.BorderStyle = BorderStyle.None;
            textBox1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBox1.Location = new Point(12, 102);
            textBox1.Multiline = true;
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(431, 43);
            textBox1.TabIndex = 6;
            textBox1.Text = "The Keycode corresponds to a Site in the Belnetia Management Console. More information can be found in the Beta guide. ";
            // 
            // BetaGuideLinkLabel
            // 
            BetaGuideLinkLabel.AutoSize = true;
            BetaGuideLinkLabel.Location = new Point(194, 159);
            BetaGuideLinkLabel.Name = "BetaGuideLinkLabel";
            BetaGuideLinkLabel.Size = new Size(79, 17);
            BetaGuideLinkLabel.TabIndex = 3;
            BetaGuideLinkLabel.TabStop = true;
            BetaGuideLinkLabel.Text = "Beta Guide";
            BetaGuideLinkLabel.LinkClicked += BetaGuideLinkLabel_LinkClicked;
            // 
            // KeycodeForm
            // 
            AcceptButton = TheOkayButton;
            AutoScaleDimensions = new SizeF(120F, 120F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = TheCancelButton;
            ClientSize = new Size(465, 201);
            Controls.Add(BetaGuideLinkLabel);
            Controls.Add(textBox1);
            Controls.Add(label1);
            Controls.Add(TheCancelButton);
            Controls.Add(TheOkayButton);
            Controls.Add(KeycodeTextBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "KeycodeForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Belnetia Keycode";
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the constructor's value until OK replaces it; Cancel leaves it unchanged.
        /// </summary>
        public string Keycode;

        private IContainer components;

        private TextBox KeycodeTextBox;

        private Button TheOkayButton;

        private Button TheCancelButton;

        private Label label1;

        private TextBox textBox1;

        private LinkLabel BetaGuideLinkLabel;
    }
}
