/*
 * A COM-registered Windows Forms control that hosts one WPF element through an ElementHost so a
 * COM client can embed WPF content. SetContent installs the element and a logging callback, and it
 * can be called once. Each resize posts ChangeHostSize through BeginInvoke, which stretches the
 * host to the control's current size while redrawing is suspended.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Elvera.AddIn.Connect.ActiveX
{
    [ProgId("Elvera.ActiveXContainer")]
    [Guid("4BE56754-B616-4998-B825-D16983AEE1B2")]
    [ComVisible(true)]
    public class ActiveXContainer : UserControl
    {
        /// <summary>
        /// Created with zero size and no docking, so only ChangeHostSize ever gives it a visible
        /// size.
        /// </summary>
        private ElementHost host;
        private bool contentWasSet;

        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = false;
            Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Pixel, ((byte) (204)));
            Name = "ActiveXContainer";
            Size = new System.Drawing.Size(0, 0);
            BackColor = System.Drawing.Color.White;

            host = new ElementHost();
            host.Dock = DockStyle.None;
            host.Size = new System.Drawing.Size(0, 0);

            Controls.Add(host);
        }

        /// <summary>
        /// A no-op default lets ChangeHostSize log safely before SetContent has supplied a
        /// callback.
        /// </summary>
        private Action<string> loggerFun = s => { };

        public ActiveXContainer()
        {
            InitializeComponent();
        }

        public void SetContent(UIElement content, Action<string> loggerFun)
        {
            // contentWasSet is never reset, so the content cannot be replaced once set.
            if (contentWasSet)
            {
                throw new InvalidOperationException("Content has already been set.");
            }

            contentWasSet = true;
            host.Child = content;
            this.loggerFun = loggerFun;
        }

        public Version GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        protected override void OnResize(EventArgs e)
        {
            // Reading Handle creates the window handle if it does not exist yet, which BeginInvoke
            // needs.
            var forceHandleCreation = Handle;
            // Posting the call defers host sizing until after the current resize message has been
            // handled.
            BeginInvoke(new MethodInvoker(ChangeHostSize));
            base.OnResize(e);
        }

        private void ChangeHostSize()
        {
            var forceHandleCreation = Handle;
            if (host != null)
            {
                DrawingControl.SuspendDrawing(this);

                // Negative sizes are only logged; the size is still applied below.
                if (Width < 0 || Height < 0)
                {
                    loggerFun.Invoke(
                        $"[ChangeHostSize] Width and Height must be non - negative: Width = {Width}; Height = {Height}");
                }

                host.Size = new System.Drawing.Size(this.Width, this.Height);
                DrawingControl.ResumeDrawing(this);
            }
            else
            {
                loggerFun($"[ChangeHostSize] Handle is null = {Handle == null}; host is null = {host == null}");
            }
        }
    }
}
