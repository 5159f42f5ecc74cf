/*
 * Lets the user edit a MuConf object through WinForms data bindings and shows quick help for
 * whichever input is entered. Setting MuConfiguration clears the old bindings, swaps in the new
 * object, binds each input control to a MuConf property by name, and refreshes the example file
 * name label. Most input controls share one Enter handler, which reads the property name of the
 * control's first binding and looks it up in FieldHelp. Parse handlers turn the pixel-position and
 * color text back into typed values, and bad position input falls back to the current value. The
 * constructor must fill the help texts and create the controls before it assigns the default
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CynoVik
{
    public partial class MuConfigPanel : UserControl
    {
        private MuConf conf;
        public MuConf MuConfiguration
        {
            get { return conf; }
            // Bindings must be cleared before conf is replaced. WinForms throws when a second
            // binding is added for an already bound control property, so rebinding without
            // clearing would fail.
            set { 
                removeBindings();
                conf = value; 
                updateBindings(); 
                // This runs after the assignment because it reads the new conf's VideoFilePath.
                showExampleFilename();
            }
        }

        /// <summary>
        /// Lets outside code read or replace the text in the read-only help box.
        /// </summary>
        public string HelpText { get { return txtHelp.Text; } set { txtHelp.Text = value; } }

        /// <summary>
        /// Keys are MuConf property names, the same strings updateBindings passes as data members,
        /// which is how the Enter handler finds an entry.
        /// </summary>
        readonly Dictionary<string, string> FieldHelp = new Dictionary<string, string>();

        /// <summary>
        /// For example, "AllowQuit" yields "AllowQuit: If in graphic mode, …", and any key with no
        /// entry yields the fallback sentence naming that key.
        /// </summary>
        string getHelpText(string item)
        {
            if (FieldHelp.ContainsKey(item))
            {   return item + ": " + FieldHelp[item];   }
            else
            {   return "Sorry, no quick help yet on " + item + ". See documentation."; }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this may run only once per panel, as the
        /// constructor does.
        /// </summary>
        private void setupHelpTexts()
        {
            FieldHelp.Add(
                    "MultiRecNumber",
                    "In multirecord mode, start counting files from here. Will be automatically increased from this starting number in experiment. E.g. CLIENT01_01.wmv, next will be CLIENT01_02.wmv"
                );
            FieldHelp.Add(
                    "CaptureCamera",
                    "Enable or disable camera capture. If camera chosen but none available, muCap will give error on startup."
                );
            FieldHelp.Add(
                    "VideoDeviceNumber",
                    "If your target computers have more than one webcam, select desired one here. Counting from 0!"
                );
            FieldHelp.Add(
                    "MultiRecord",
                    "After end of first video, file number will be increased and new files created if Start code is received again. Please make sure your filenames have a wildcard set and all settings are consistent."
                );
            FieldHelp.Add(
                    "MarkerDefsPath",
                    "Path to marker definition list (.csv). Can be absolute or relative to config file path. E.g. \"X:\\mucap\\markers.csv\" or just markers.csv (if in same directory as config file).\nLeave empty if not used during experiment (see documentation)."
                );
            FieldHelp.Add(
                    "VideoFilePathRaw",
                    "Filename and path for videofiles (.wmv). Can be absolute or relative to config file directory. Can contain following wildcards: %pc% automatically inserts client computer name, %PC% does the same but forces uppercase, %nn% will be replaced with the current counter in multi-record cases. If MultiRecord is enabled, file name must contain %nn%."
                );
            FieldHelp.Add(
                    "TicksFilePathRaw",
                    "Filename and path for storing scored markers in (.csv). Same options as video path. We recommend using same layout for both, only changing the extension."
                );
            FieldHelp.Add(
                    "ScreenPixelPos",
                    "Pixel position to monitor (on first/only screen). Do not change if you are using zTree following the guide or if you don't know what you are doing."
                );
            FieldHelp.Add(
                    "PxTriggerRunColor",
                    "Color code for starting (or restarting) capture. Valid formats: r,g,b as integers between 0 and 255. Or single code c (also between 0 and 255) for all three in one, e.g. 242 -> 242,242,242."
                );
            FieldHelp.Add(
                    "PxTriggerPauseColor",
                    "Color code for pausing capture. Same formats as Start color"
                );
            FieldHelp.Add(
                    "PxTriggerEndColor",
                    "Color code for ending capture. Same formats as Start color"
                );
            FieldHelp.Add(
                    "PxTriggerQuitColor",
                    "Color code for ending capture and quitting muCap. Same formats as Start color"
                );
            FieldHelp.Add(
                    "GraphicMode",
                    "Show a small status window or not before and during capture. Usually not preferred in experiment."
                );
            FieldHelp.Add(
                    "AllowQuit",
                    "If in graphic mode, allow user to quit before capture is over. Usually not preferred in experiment. When capture is finished, \"Quit\" option will always be available"
                );
            FieldHelp.Add(
                    "ShowDebugWindow",
                    "Show an extra window with the list of scored markers. Useful for testing."
                );
        }

        public MuConfigPanel()
        {
            setupHelpTexts();
            InitializeComponent();
            // Must follow InitializeComponent, because the setter binds controls that do not exist
            // until then.
            MuConfiguration = MuConf.LabDefault;
        }

        /// <summary>
        /// Each call ties a control property to a conf property by name, and the first binding on
        /// each control is the one the help lookup reads. Only the position and color bindings get
        /// Parse handlers to turn text back into typed values.
        /// </summary>
        private void updateBindings()
        {
            chkMultiRec.DataBindings.Add("Checked", conf, "MultiRecord");
            chkAllowQuit.DataBindings.Add("Checked", conf, "AllowQuit");
            chkCaptureCam.DataBindings.Add("Checked", conf, "CaptureCamera");
            chkGraphicMode.DataBindings.Add("Checked", conf, "GraphicMode");
            chkDebugWindow.DataBindings.Add("Checked", conf, "ShowDebugWindow");
            txtMarkerDefsPath.DataBindings.Add("Text", conf, "MarkerDefsPath");
            txtTicksPath.DataBindings.Add("Text", conf, "TicksFilePathRaw");
            var b = txtVideoPath.DataBindings.Add("Text", conf, "VideoFilePathRaw");
            // Format fires whenever the binding pushes the value into the text box, so the example
            // label follows every change to the video path.
            b.Format += new ConvertEventHandler(bvidPath_Format);
            txtMultiRecNum.DataBindings.Add("Text", conf, "MultiRecNumber");
            txtVideoDeviceNum.DataBindings.Add("Text", conf, "VideoDeviceNumber");
            var p = txtPxPos.DataBindings.Add("Text", conf, "ScreenPixelPos");
            p.Format += new ConvertEventHandler(binPos_Format);
            p.Parse += new ConvertEventHandler(binPos_Parse);

            // All four trigger colors share the same Format and Parse handlers.
            var cl = txtColorPause.DataBindings.Add("Text", conf, "PxTriggerPauseColor");
            cl.Format += new ConvertEventHandler(binCl_Format);
            cl.Parse += new ConvertEventHandler(binCl_Parse);
            cl = txtColorQuit.DataBindings.Add("Text", conf, "PxTriggerQuitColor");
            cl.Format += new ConvertEventHandler(binCl_Format);
            cl.Parse += new ConvertEventHandler(binCl_Parse);
            cl = txtColorStart.DataBindings.Add("Text", conf, "PxTriggerRunColor");
            cl.Format += new ConvertEventHandler(binCl_Format);
            cl.Parse += new ConvertEventHandler(binCl_Parse);
            cl = txtColorStop.DataBindings.Add("Text", conf, "PxTriggerEndColor");
            cl.Format += new ConvertEventHandler(binCl_Format);
            cl.Parse += new ConvertEventHandler(binCl_Parse);
        }

        private void bvidPath_Format(object sender, ConvertEventArgs e)
        {
            showExampleFilename();
        }

        /// <summary>
        /// This must clear every control that updateBindings binds. A control left out would stay
        /// tied to the old conf and make the next Add throw.
        /// </summary>
        private void removeBindings()
        {
            chkMultiRec.DataBindings.Clear();
            chkAllowQuit.DataBindings.Clear();
            chkCaptureCam.DataBindings.Clear();
            chkGraphicMode.DataBindings.Clear();
            chkDebugWindow.DataBindings.Clear();
            txtMarkerDefsPath.DataBindings.Clear();
            txtTicksPath.DataBindings.Clear();
            txtVideoPath.DataBindings.Clear();
            txtMultiRecNum.DataBindings.Clear();
            txtVideoDeviceNum.DataBindings.Clear();
            txtPxPos.DataBindings.Clear();
            txtColorPause.DataBindings.Clear();
            txtColorQuit.DataBindings.Clear();
            txtColorStart.DataBindings.Clear();
            txtColorStop.DataBindings.Clear();
        }

        /// <summary>
        /// If ColorBGR.Parse throws, e.Value keeps the typed text. Unlike binPos_Parse, this
        /// handler does not restore the current value.
        /// </summary>
        private void binCl_Parse(object sender, ConvertEventArgs e)
        {
            try
            {
                e.Value = ColorBGR.Parse(e.Value as string);
            }
            catch
            {
            }
        }

        /// <summary>
        /// With nothing set here, the color shows with the binding's default formatting.
        /// </summary>
        private void binCl_Format(object sender, ConvertEventArgs e)
        {
            // Do nothing
        }

        /// <summary>
        /// Accepts "x,y" or "x;y". For example, "20,24" becomes Point(20,24). Empty text leaves
        /// e.Value as the empty string. Input with only one number throws on sp[1] and is caught
        /// like the range checks below, so e.Value keeps the current position.
        /// </summary>
        private void binPos_Parse(object sender, ConvertEventArgs e)
        {
            try {
                string s = e.Value as string;
                if (s.Length > 0)
                {   // we DO have an entry!
                    // Either separator is accepted, and parts after the second are ignored, so
                    // "1,2,3" becomes Point(1,2). Convert.ToInt32 allows surrounding spaces, so
                    // "20, 24" works too.
                    string[] sp = s.Split(';', ',');
                    int x = Convert.ToInt32(sp[0]);
                    int y = Convert.ToInt32(sp[1]);

                    // For example, "-5,10" throws here and lands in the catch below, which keeps
                    // the stored position.
                    if (x < 0)
                    {   throw new ArgumentOutOfRangeException("Screen point x coordinate negative"); }
                    if (y < 0)
                    {   throw new ArgumentOutOfRangeException("Screen point y coordinate negative"); }
                    e.Value = new System.Drawing.Point(x, y);
                }

            }
            catch
            {
                // A null e.Value also ends up here, through the NullReferenceException from
                // s.Length.
                e.Value = conf.ScreenPixelPos;
            }

        }

        private void binPos_Format(object sender, ConvertEventArgs e)
        {
            // Do nothing
        }

        /// <summary>
        /// The designer wires this handler to the Enter event of most input controls, so it has to
        /// work out which field was entered from the sender alone.
        /// </summary>
        private void chkCaptureCam_Enter(object sender, EventArgs e)
        {
            try
            {
                // This is true for any Control or derived type, so the cast below cannot fail.
                if (sender.GetType() == typeof(Control) || sender.GetType().IsSubclassOf(typeof(Control)))
                {
                    Control c = ((Control)sender);
                    // A control with no bindings gets no help, and the previous help text stays
                    // visible.
                    if (c.DataBindings.Count > 0)
                    {
                        // BindingField is the conf property name, e.g. "MultiRecNumber" for
                        // txtMultiRecNum, which matches the FieldHelp key.
                        string BindItem = c.DataBindings[0].BindingMemberInfo.BindingField;
                        HelpText = getHelpText(BindItem);
                    }
                }
            }
            catch
            {
                // Do nothing! This Enter even is only a nicety...
            }
        }

        private void txtVideoPath_TextChanged(object sender, EventArgs e)
        {

        }

        private void showExampleFilename()
        {
            try
            {
                // VideoFilePath is derived by MuConf from its settings, and any exception it
                // raises blanks the label.
                lblPathExample.Text = conf.VideoFilePath;
            }
            catch
            {
                lblPathExample.Text = "";
            }
        }
    }
}
