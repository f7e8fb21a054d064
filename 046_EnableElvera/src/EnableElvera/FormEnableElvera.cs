/*
 * A small fixed-size window that runs either the registry repair or the registry report in Program
 * and shows the returned log. The Enable button calls Program.EnableElvera with 3 for both Word
 * and Outlook, and the Check button calls Program.CheckElveraAppearing. Both end in ShowMessage,
 * which replaces the text box content, so each click overwrites the previous result. Access
 * exceptions from either call become a run-as-administrator message, and any other exception shows
 * its own message text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EnableElvera
{
    public class FormEnableElvera : Form
    {
        #region Ctor

        public FormEnableElvera()
        {
            this.InitializeComponent();
        }

        #endregion

        #region WinForms Overrides

        /// <summary>
        /// Disposes the designer container only when it was set. InitializeComponent never assigns
        /// components, so normally only the base disposal of the form and its child controls runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Events

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This always asks for LoadBehavior 3 in both applications. Silent mode can pass 0 or
        /// leave an application untouched instead. EnableElvera catches everything inside, so the
        /// text shows only the lines it managed to log.
        /// </summary>
        private void buttonEnable_Click(object sender, EventArgs e)
        {
            try
            {
                var log = Program.EnableElvera(3, 3);

                // Every logged line ends with a line break from AppendLine, so this closing
                // sentence starts on its own line; with an empty log it is the only text shown.
                log.Append("You can close this application");
                this.ShowMessage(log.ToString());
            }
            catch (UnauthorizedAccessException)
            {
                this.ShowMessage("Can't access registry. Please run this program as administrator.");
            }
            catch (System.Security.SecurityException)
            {
                this.ShowMessage("Can't access registry. Please run this program as administrator.");
            }
            catch (Exception ex)
            {
                this.ShowMessage("Error: " + ex.Message);
            }
        }

        public void ShowMessage(string msg)
        {
            this.textBoxMessage.Text = msg;
        }

        /// <summary>
        /// This only reports and changes nothing. The access handlers below matter here because
        /// CheckElveraAppearing has no catch of its own and lets registry exceptions through.
        /// </summary>
        private void CheckButton_Click(object sender, EventArgs e)
        {
            try
            {
                var log = Program.CheckElveraAppearing();
                log.Append("You can close this application");
                this.ShowMessage(log.ToString());
            }
            catch (UnauthorizedAccessException)
            {
                this.ShowMessage("Can't access registry. Please run this program as administrator.");
            }
            catch (System.Security.SecurityException)
            {
                this.ShowMessage("Can't access registry. Please run this program as administrator.");
            }
            catch (Exception ex)
            {
                this.ShowMessage("Error: " + ex.Message);
            }


        }

        #endregion

        #region WinForms Designer & Smart cop-out

        private System.ComponentModel.IContainer components;
        private Button buttonClose;
        private Label label2;
        private Panel panelDelimiter;
        private Panel panelButtons;
        private PictureBox pictureBoxElveraIcon;
        private Button buttonEnable;
        private Label label1;
        private TextBox textBoxMessage;
        private Button CheckButton;

        /// <summary>
        /// Both panels dock to the bottom, and panelButtons holds Check and Close. AutoScaleMode
        /// None and the pixel-sized fonts keep every control at the fixed pixel sizes set below.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEnableElvera));
            this.buttonClose = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panelDelimiter = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.pictureBoxElveraIcon = new System.Windows.Forms.PictureBox();
            this.buttonEnable = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.CheckButton = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.buttonClose.Location = new System.Drawing.Point(463, 12);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(87, 25);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(74, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(297, 14);
            this.label2.TabIndex = 22;
            this.label2.Text = "Please, close all opened Word and Outlook windows.";
            // 
            // panelDelimiter
            // 
            this.panelDelimiter.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panelDelimiter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDelimiter.Location = new System.Drawing.Point(0, 223);
            this.panelDelimiter.Name = "panelDelimiter";
            this.panelDelimiter.Size = new System.Drawing.Size(565, 1);
            this.panelDelimiter.TabIndex = 21;
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.panelButtons.Controls.Add(this.CheckButton);
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.ForeColor = System.Drawing.SystemColors.WindowText;
            this.panelButtons.Location = new System.Drawing.Point(0, 224);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(565, 47);
            this.panelButtons.TabIndex = 20;
            // 
            // pictureBoxElveraIcon
            // 
            this.pictureBoxElveraIcon.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxElveraIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxElveraIcon.Image")));
            this.pictureBoxElveraIcon.Location = new System.Drawing.Point(27, 18);
            this.pictureBoxElveraIcon.Name = "pictureBoxElveraIcon";
            this.pictureBoxElveraIcon.Size = new System.Drawing.Size(33, 58);
            this.pictureBoxElveraIcon.TabIndex = 16;
            this.pictureBoxElveraIcon.TabStop = false;
            // 
            // buttonEnable
            // 
            this.buttonEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEnable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonEnable.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.buttonEnable.ForeColor = System.Drawing.Color.Navy;
            this.buttonEnable.Location = new System.Drawing.Point(77, 74);
            this.buttonEnable.Name = "buttonEnable";
            this.buttonEnable.Size = new System.Drawing.Size(473, 37);
            this.buttonEnable.TabIndex = 25;
            this.buttonEnable.Text = "Enable Elvera add-in";
            this.buttonEnable.UseVisualStyleBackColor = true;
            this.buttonEnable.Click += new System.EventHandler(this.buttonEnable_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(74, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(392, 14);
            this.label1.TabIndex = 26;
            this.label1.Text = "This tool allows you to enable Elvera add-in when it gets disabled.";
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMessage.Location = new System.Drawing.Point(77, 118);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.Size = new System.Drawing.Size(473, 89);
            this.textBoxMessage.TabIndex = 27;
            //
            // CheckButton
            //
            this.CheckButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckButton.Location = new System.Drawing.Point(332, 12);
            this.CheckButton.Name = "CheckButton";
            this.CheckButton.Size = new System.Drawing.Size(125, 23);
            this.CheckButton.TabIndex = 2;
            this.CheckButton.Text = "Check Elvera";
            this.CheckButton.UseVisualStyleBackColor = true;
            this.CheckButton.Click += new System.EventHandler(this.CheckButton_Click);
            //
            // FormEnableElvera
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(565, 271);
            this.Controls.Add(this.textBoxMessage);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonEnable);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panelDelimiter);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.pictureBoxElveraIcon);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEnableElvera";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elvera";
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
