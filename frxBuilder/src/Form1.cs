using System;
using System.IO;
using System.Windows.Forms;

namespace CynoVik
{
    /// <summary>
    /// The project builder window: marker definitions and muCap's recordings into a .frx project,
    /// whose participants it lists.
    /// </summary>
    public partial class Form1 : Form
    {
        FrxProject2 project = FrxProject2.CreateEmptyProject("");
        /// <summary>
        /// Kept for the recordings added next; their markers are scored by these definitions.
        /// </summary>
        MuEventMarkerCollection markerDefs;

        public Form1()
        {
            InitializeComponent();
        }

        #region ACTIONS
        internal void LoadMarkerDefinitions(string path)
        {
            MuEventMarkerCollection defs = MuHelper.LoadMarkerTypes(path);
            project.EventMarkers = FrEventMarkerCollection.FromMuEventMarkerCollection(defs);
            markerDefs = defs;
        }

        /// <summary>
        /// Adds one participant with one analysis of the video, scored with the defined markers of
        /// its marker records file (the ticks file that muCap writes).
        /// </summary>
        internal void AddRecording(string videoFile, string recordsFile)
        {
            if (markerDefs == null)
                throw new InvalidOperationException("Load the marker definitions first.");
            MuStartStopMarkerCollection records = MuHelper.LoadMarkerCollection(recordsFile);
            MuCore.MuStartStopMarkerCollection_RemoveUndefined(ref records, markerDefs);
            if (!records.HasStopTimes)
                MuCore.MuStartStopMarkerCollection_BuildMarkerTimes(ref records, markerDefs);
            FrStartStopMarkerCollection scored = FrStartStopMarkerCollection.FromMuStartStopMarkerCollection(records, markerDefs);
            FrStartStopMarkerCollection.FuzzMarkerTimes(ref scored);

            FrParticipant participant = project.Participants.AddNew(Path.GetFileNameWithoutExtension(videoFile));
            participant.AddNewAnalysis(videoFile).ScoredEventMarkers = scored;
            showParticipants();
        }

        internal void OpenProject(string path)
        {
            project = FrxProject2.OpenProjectFile(path);
            showParticipants();
        }

        /// <summary>
        /// Saves a new project at the chosen path: its name and folder come from that path.
        /// </summary>
        internal void SaveProjectAs(string path)
        {
            project.ProjectName = Path.GetFileNameWithoutExtension(path);
            project.ProjectFolder = Path.GetDirectoryName(Path.GetFullPath(path));
            project.FileSave();
        }

        /// <summary>
        /// Saves an opened or already saved project in place.
        /// </summary>
        internal void SaveProject()
        {
            project.FileSave();
        }

        private void showParticipants()
        {
            lstParticipants.Items.Clear();
            foreach (FrParticipant p in project.Participants)
                lstParticipants.Items.Add("Participant " + p.UniqueID + ": " + p.ParticipantName);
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
        /// Runs one action and shows any error in a message box.
        /// </summary>
        private static void run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frx project builder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region EVENT HANDLERS
        private void btnMarkerDefs_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                string path = askPath(new OpenFileDialog(), "Open marker definitions", "Marker definitions (*.csv)|*.csv");
                if (path != null)
                    LoadMarkerDefinitions(path);
            });
        }

        private void btnAddRecording_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                string video = askPath(new OpenFileDialog(), "Add recording: open the video", "Video files (*.wmv;*.avi;*.mp4)|*.wmv;*.avi;*.mp4");
                if (video == null)
                    return;
                string records = askPath(new OpenFileDialog(), "Add recording: open its marker records file", "Marker records (*.csv)|*.csv");
                if (records != null)
                    AddRecording(video, records);
            });
        }

        private void btnOpenProject_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                string path = askPath(new OpenFileDialog(), "Open project", "FRX project (*.frx)|*.frx");
                if (path != null)
                    OpenProject(path);
            });
        }

        /// <summary>
        /// A new project asks where to go; an opened or saved one is saved in place.
        /// </summary>
        private void btnSaveProject_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                if (project.ProjectFilename != "")
                    SaveProject();
                else
                {
                    string path = askPath(new SaveFileDialog(), "Save project", "FRX project (*.frx)|*.frx");
                    if (path != null)
                        SaveProjectAs(path);
                }
            });
        }
        #endregion
    }
}
