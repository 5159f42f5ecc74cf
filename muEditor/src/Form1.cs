using System;
using System.IO;
using System.Windows.Forms;

namespace CynoVik
{
    /// <summary>
    /// The editor window: muCap's config file in the config panel, a marker definition list in the
    /// marker panel, and the video cutter that uses that list.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            // An empty list at start, so New marker works before any file is opened.
            muMarkerPanel1.MuMarkers = new MuEventMarkerCollection();
        }

        #region ACTIONS
        /// <summary>
        /// The file is loaded over the lab defaults, as muCap does.
        /// </summary>
        internal void OpenConfig(string path)
        {
            MuConf conf = MuConf.LabDefault;
            conf.LoadFile(path);
            muConfigPanel1.MuConfiguration = conf;
        }

        internal void SaveConfig(string path)
        {
            muConfigPanel1.MuConfiguration.SaveToFile(path);
        }

        internal void OpenMarkers(string path)
        {
            muMarkerPanel1.MuMarkers = MuHelper.LoadMarkerTypes(path);
        }

        /// <summary>
        /// An invalid list throws its ValidateOrException message before the file is touched.
        /// </summary>
        internal void SaveMarkers(string path)
        {
            MuHelper.SaveMarkerTypes(path, muMarkerPanel1.MuMarkers);
        }

        /// <summary>
        /// Clips named after the video, _00, _01, ... beside it, and their shifted marker files
        /// beside the records file.
        /// </summary>
        internal void CutVideo(string videoFile, string recordsFile)
        {
            MuCore.CutVideo(videoFile, recordsFile, Path.GetFileNameWithoutExtension(videoFile), "", "", muMarkerPanel1.MuMarkers);
        }
        #endregion

        #region DIALOGS
        /// <summary>
        /// Returns the chosen path, or null when the dialog was cancelled.
        /// </summary>
        private static string askPath(FileDialog dialog, string title, string filter)
        {
            dialog.Title = title;
            dialog.Filter = filter + "|All files (*.*)|*.*";
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        /// <summary>
        /// Runs one action on a chosen path and shows any error in a message box.
        /// </summary>
        private static void runOnPath(FileDialog dialog, string title, string filter, Action<string> action)
        {
            try
            {
                string path = askPath(dialog, title, filter);
                if (path != null)
                    action(path);
            }
            catch (Exception ex)
            {
                Log.MsgBoxErr(ex.Message);
            }
        }
        #endregion

        #region EVENT HANDLERS
        private void btnOpenConfig_Click(object sender, EventArgs e)
        {
            runOnPath(new OpenFileDialog(), "Open config file", "muCap config (*.conf)|*.conf", OpenConfig);
        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            runOnPath(new SaveFileDialog(), "Save config file", "muCap config (*.conf)|*.conf", SaveConfig);
        }

        private void btnOpenMarkers_Click(object sender, EventArgs e)
        {
            runOnPath(new OpenFileDialog(), "Open marker definitions", "Marker definitions (*.csv)|*.csv", OpenMarkers);
        }

        private void btnSaveMarkers_Click(object sender, EventArgs e)
        {
            runOnPath(new SaveFileDialog(), "Save marker definitions", "Marker definitions (*.csv)|*.csv", SaveMarkers);
        }

        private void btnCutVideo_Click(object sender, EventArgs e)
        {
            runOnPath(new OpenFileDialog(), "Cut video: open the video", "Video files (*.wmv;*.avi;*.mp4)|*.wmv;*.avi;*.mp4",
                videoFile => runOnPath(new OpenFileDialog(), "Cut video: open its marker records file", "Marker records (*.csv)|*.csv",
                    recordsFile => CutVideo(videoFile, recordsFile)));
        }
        #endregion
    }
}
