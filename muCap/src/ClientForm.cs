using System;
using System.Windows.Forms;

namespace CynoVik
{
    /// <summary>
    /// The small status window of GraphicMode: shows the capture's state and the sensor colour,
    /// offers Quit when AllowQuit is on or once the capture is Finished, and with ShowDebugWindow
    /// opens a second window listing the scored markers.
    /// </summary>
    public partial class ClientForm : Form
    {
        MuCapture cap;
        Form debugWindow;

        public ClientForm(MuCapture capture)
        {
            InitializeComponent();
            cap = capture;
            // Ready was raised inside the MuCapture constructor, before anyone could subscribe,
            // so the current state is shown by hand first.
            cap.StateChanged += new EventHandler<MuCaptureStateEventArgs>(cap_StateChanged);
            cap.PixelColorChanged += new EventHandler<MuCaptureColorEventArgs>(cap_PixelColorChanged);
            showState(cap.CurrentState);
            if (cap.Config.CaptureScreen)
                showColor(cap.CurrentSensorColor);
            pnlPreview.Visible = cap.Config.CaptureCamera;
            if (cap.Config.CaptureCamera)
                cap.PreviewControl = pnlPreview;
            if (cap.Config.ShowDebugWindow && cap.Records != null)
            {
                // The grid is bound to the capture's table, so rows appear as they are recorded.
                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.DataSource = cap.Records;
                debugWindow = new Form();
                debugWindow.Text = "muCap scored markers";
                debugWindow.Width = 800;
                debugWindow.Controls.Add(grid);
                debugWindow.Show();
            }
        }

        /// <summary>
        /// The rule of the AllowQuit setting: quitting early needs it, a finished capture may
        /// always be quit.
        /// </summary>
        private bool QuitAllowed
        {
            get { return cap.Config.AllowQuit || cap.CurrentState == MuCapture.States.Finished; }
        }

        /// <summary>
        /// Ends the message loop; the application context then stops and disposes the capture.
        /// </summary>
        private void quit()
        {
            Application.Exit();
        }

        private void showState(MuCapture.States state)
        {
            lblState.Text = "State: " + state.ToString();
            btnQuit.Enabled = QuitAllowed;
        }

        private void showColor(ColorBGR color)
        {
            pnlColor.BackColor = color;
            lblColor.Text = "Sensor: " + color.ToString();
        }

        #region EVENT HANDLERS
        private void cap_StateChanged(object sender, MuCaptureStateEventArgs e)
        {
            // The capture raises NotReady while it is disposed at exit, after this window is gone.
            if (!IsDisposed)
                showState(e.NewState);
        }

        private void cap_PixelColorChanged(object sender, MuCaptureColorEventArgs e)
        {
            if (!IsDisposed)
                showColor(e.PxColor);
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            if (QuitAllowed)
                quit();
        }

        private void ClientForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && QuitAllowed)
                quit();
        }

        /// <summary>
        /// Closing the window by hand is refused under the same rule as Quit, and quits when it is
        /// allowed.
        /// </summary>
        private void ClientForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !QuitAllowed)
                e.Cancel = true;
        }

        private void ClientForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
                quit();
        }
        #endregion
    }
}
