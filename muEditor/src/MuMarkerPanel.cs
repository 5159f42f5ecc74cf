/*
 * Shows a marker collection in a grid bound through a BindingSource, with buttons to add and
 * remove markers and a read-only box for help and error messages. Setting MuMarkers swaps the
 * BindingSource's data and enables the buttons only when a collection is set and AllowEdit is
 * true. Entering a cell looks up its column name in FieldHelp to show help text. Additions and
 * deletions go through the BindingSource rather than the grid. Data-entry and button errors are
 * reported in the help box instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CynoVik
{
    public partial class MuMarkerPanel : UserControl
    {
        public MuMarkerPanel()
        {
            // Only fills the dictionary and touches no controls, so it can run before
            // InitializeComponent creates them.
            setupHelpTexts();
            InitializeComponent();
            // The grid is bound once here; later collections are swapped in through the
            // BindingSource's DataSource in MuMarkers.
            dvMarkers.DataSource = bindmarkers;
        }

        [DefaultValue(true)]
        [Description("Allow changing marker collection by user.")]
        [Category("Behavior")]
        public bool AllowEdit
        {
            // This does not check for a collection, so enabling edit with none set enables the
            // buttons; the click handlers then disable them.
            set {
                _allowEdit = value;
                btnNewMarker.Enabled = _allowEdit;
                btnDeleteMarker.Enabled = _allowEdit;
                dvMarkers.ReadOnly = !_allowEdit;
            }
            get { return _allowEdit; }
        }

        public MuEventMarkerCollection MuMarkers
        {
            set {
                markerlist = value;
                bindmarkers.DataSource = markerlist;
                // Both conditions are needed; for example, a null collection with AllowEdit true
                // leaves both buttons disabled.
                bool hasMarkers = value != null;
                this.btnNewMarker.Enabled = hasMarkers && AllowEdit;
                this.btnDeleteMarker.Enabled = hasMarkers && AllowEdit;
                this.Refresh();
            }
            get { return markerlist; }
        }

        public string HelpText {
            get {
                return txtHelp.Text;
            }
            set {
                txtHelp.Text = value;
            }
        }

        private string getHelpText(string item)
        {
            // Keys are matched against grid column names, so a column with no entry gets the
            // fallback text.
            if (FieldHelp.ContainsKey(item))
            {
                return item + ": " + FieldHelp[item];
            }
            else
            {
                return "Sorry, no quick help yet on " + item + ". See documentation.";
            }
        }

        private void dvMarkers_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Any failure in the lookup is ignored, leaving the previous help text in place.
                string itemname = dvMarkers.Columns[e.ColumnIndex].Name;
                this.HelpText = getHelpText(itemname);
            }
            catch { }
        }

        private void dvMarkers_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only errors that carry an exception are handled: cancelling and rolling back the
            // edit returns the cell to its previous value, and the message goes to the help box.
            if(e.Exception!=null)
            {
                e.Cancel = true;
                dvMarkers.CancelEdit();
                txtHelp.Text = "Invalid entry format! Details: " + e.Exception.Message;
            }
        }

        private void btnNewMarker_Click(object sender, EventArgs e)
        {
            try
            {
                if (MuMarkers != null && AllowEdit)
                {
                    // The new marker is created with an empty name and true, and is added through
                    // the BindingSource so the grid shows it at once.
                    bindmarkers.Add(MuMarkers.CreateNew("", true));
                }
                else
                {
                    btnNewMarker.Enabled = false;
                }
                this.HelpText = "";
            }
            catch (Exception exc)
            {
                this.HelpText = "Something went wrong, please try again. Details: " + exc.Message;
            }
        }

        private void btnDeleteMarker_Click(object sender, EventArgs e)
        {
            try
            {
                if (MuMarkers != null && AllowEdit)
                {
                    // MultiSelect is off, so at most one row can be selected, and clicking a cell
                    // alone leaves SelectedRows empty.
                    if (dvMarkers.SelectedRows.Count == 1)
                    {
                        // The grid row index is used directly as the index into the BindingSource.
                        int row = dvMarkers.SelectedRows[0].Index;
                        bindmarkers.RemoveAt(row);
                        this.HelpText = "";
                    }
                    else
                    {
                        this.HelpText = "Please select a row first (click before the first cell of each row).";
                    }
                }
                else
                {
                    btnDeleteMarker.Enabled = false;
                    this.HelpText = "";
                }
            }
            catch (Exception exc)
            {
                this.HelpText = "Something went wrong, please try again. Details: " + exc.Message;
            }
        }

        private BindingSource bindmarkers = new BindingSource();
        private readonly Dictionary<string, string> FieldHelp = new Dictionary<string, string>();

        private void setupHelpTexts()
        {
            FieldHelp.Add("UniqueID", "FaceReader internal. No need to worry about this (Only change if you know what you are doing!).");
            FieldHelp.Add("MarkerColor", "Trigger color to be used in experiment. Valid formats: r,g,b as integers between 0 and 255. Or single code c (also between 0 and 255) for all three in one, e.g. 242 -> 242,242,242.");
            FieldHelp.Add("UniqueName", "The marker name/ description. Try to avoid any fancy or special characters.");
            FieldHelp.Add("DisplayColor", "Color the marker will have in FaceReader user interface, for convenience only. Same formats as Color.");
            FieldHelp.Add("TriggerKey", "FaceReader internal. No need to worry about this (Only change if you know what you are doing!).");
            FieldHelp.Add("DefaultDuration", "The maximum duration this marker will last, i.e. for average effects choose a long time and for sudden responses choose a shorter time as desired. Format: decimal seconds with high precision fractions, e.g. 10.003320 (delimiting dot). 0 equals \"to next\"");
        }

        /// <summary>
        /// Holds the same reference as the BindingSource's DataSource and stays null until
        /// MuMarkers is set.
        /// </summary>
        MuEventMarkerCollection markerlist;

        /// <summary>
        /// Starts true, matching the DefaultValue attribute on AllowEdit.
        /// </summary>
        private bool _allowEdit = true;
    }
}
