/*
 * Shows a modal, read-only text message next to an icon, with a Close button. Callers use the
 * static Show overloads, which build the form and block in ShowDialog until Close is clicked. The
 * constructor sets the title and text after InitializeComponent and sizes the left icon column to
 * fit the given icon.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elvera.AddIn.Connect
{
    internal class MessageForm : Form
    {
        public static void Show(string title, string message)
        {
            new MessageForm(title, message).ShowDialog();
        }

        public static void Show(Icon icon, string title, string message)
        {
            new MessageForm(icon, title, message).ShowDialog();
        }

        /// <summary>
        /// Uses the system Information icon when no icon is given.
        /// </summary>
        public MessageForm(string title, string message) : this(SystemIcons.Information, title, message)
        {
        }

        public MessageForm(Icon icon, string title, string message)
        {
            InitializeComponent();

            Text = title;
            tbMessage.Text = message;

            var image = icon.ToBitmap();
            // The column width is the bitmap width plus the picture box's left and right padding,
            // so a 32-pixel bitmap gives 32 + 28 + 10 = 70.
            var panel2Width = image.Width + pIcon.Padding.Left + pIcon.Padding.Right;
            panel2.Width = panel2Width;
            pIcon.Image = image;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pIcon = new System.Windows.Forms.PictureBox();
            this.bOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbMessage = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pIcon)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            /*
            * pictureBox1
            */
            this.pIcon.Location = new System.Drawing.Point(0, 0);
            this.pIcon.Name = "pictureBox1";
            this.pIcon.Padding = new System.Windows.Forms.Padding(28, 0, 10, 16);
            this.pIcon.Size = new System.Drawing.Size(23, 25);
            this.pIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pIcon.TabIndex = 0;
            this.pIcon.TabStop = false;
            /*
            * button1
            */
            this.bOk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.bOk.Location = new System.Drawing.Point(362, 15);
            this.bOk.Name = "button1";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 0;
            this.bOk.Text = "Close";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += (o, e) => Close();
            /*
            * panel1
            */
            this.panel1.Controls.Add(this.bOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 191);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(461, 53);
            this.panel1.TabIndex = 1;
            /*
            * panel2
            */
            this.panel2.Controls.Add(this.pIcon);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(4, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(30, 187);
            this.panel2.TabIndex = 2;
            /*
            * textBox1
            */
            this.tbMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMessage.Location = new System.Drawing.Point(34, 4);
            this.tbMessage.Multiline = true;
            this.tbMessage.Name = "textBox1";
            this.tbMessage.ReadOnly = true;
            this.tbMessage.Size = new System.Drawing.Size(431, 187);
            this.tbMessage.TabIndex = 3;
            this.tbMessage.ScrollBars = ScrollBars.Vertical;
            /*
            * MessageForm
            */
            this.MinimumSize = new System.Drawing.Size(450, 180);
            StartPosition = FormStartPosition.CenterParent;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 248);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.Padding = new System.Windows.Forms.Padding(0, 32, 10, 0);
            this.ShowIcon = false;
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.pIcon)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pIcon;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox tbMessage;
    }
}
