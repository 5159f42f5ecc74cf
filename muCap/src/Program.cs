/*
 * Starts muCap as a single-instance Windows Forms application. It picks a configuration from the
 * command line, a file, a browse dialog or built-in defaults, moves the working directory to the
 * config file's folder, checks capture settings and output file names with the user, loads marker
 * definitions, then runs the message loop under MuCapContext. Main returns after showing a message
 * at any fatal step, so capture only starts once every check passes. MuCapContext builds the
 * MuCapture object, may show the ClientForm, and on shutdown stops and disposes the capture object
 * through that object's own thread context.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using DirectX.Capture;


namespace CynoVik
{
    internal static class Program
    {        
        /// <summary>
        /// Appended to fatal messages so each one tells the user the application is closing.
        /// </summary>
        private const string _MSG_APP_EXIT = "\nExiting application.";
        /// <summary>
        /// A relative name, so it is resolved against the working directory the process was started
        /// in.
        /// </summary>
        private const string _defaultconf = "mucap.conf";
        /// <summary>
        /// Put into fileConf when built-in settings are used, so later messages that print
        /// fileConf, such as the marker definitions warning, show this label instead of a path.
        /// </summary>
        private const string _internalDefaults = "<internal defaults>";
        /// <summary>
        /// Windows Forms dialogs such as OpenFileDialog need a single-threaded apartment, which
        /// this attribute gives the main thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            /* Call Mutex.WaitOne with 0 timeout to check if already running,
             * also Windows xp/vista does not seem to terminate the app until mut goes out of scope.
             */
            if (!mut.WaitOne(TimeSpan.Zero, true))
            {
                // The static mutex is created with a request for initial ownership; in the first
                // instance this thread already owns it, so WaitOne succeeds at once, while in a
                // second instance it belongs to the other process and a zero timeout returns
                // false.
                Log.MsgBoxErr("muCap already running.");
                return;
            }
            
            // Die early if we are missing the DLL
            if (!File.Exists("DirectShowLib-2005.dll"))
            {
                // A relative path, so the check looks in the current working directory, which may
                // differ from the folder holding the executable.
                Log.MsgBoxErr("Could not find required DLL: DirectShowLib-2005.dll"+_MSG_APP_EXIT);
                return;
            }
            
			Application.EnableVisualStyles();
			// These apply to windows created afterwards; SetCompatibleTextRenderingDefault has to
			// run before the first form is created.
			Application.SetCompatibleTextRenderingDefault(false);
			
            MuConf config = null;
            MuEventMarkerCollection markers=null;
            
            // default name
            string fileConf = _defaultconf;

            // Only the first argument is read, compared without case: "Debug" sets debug mode,
            // "labdefault" sets lab defaults, and anything else, such as a path like
            // C:\lab\x.conf, becomes the config file name; further arguments are ignored.
            bool fLabDefault = false, fDebugMode = false;

            // Command line argument action
            if (args.Length > 0)
            {
                if (args[0].ToLower()=="labdefault")
                    fLabDefault = true;
                else if (args[0].ToLower() == "debug")
                    fDebugMode=true;
                else
                    fileConf = args[0];
            }
            
            // Try to load the config file, or if not we have none explicitly, assume we are working in the
            // default directory and load './'_defaultconf
            // If we fail to load, fallback on developer MuConf.
            if (fDebugMode)
            {
                try
                {
                    config = MuConf.MinimalDevMode;
                    fileConf = _internalDefaults;
                }
                catch (Exception ex)
                {
                    Log.MsgBoxErr("Error loading config for debug mode.\nInternal message:\n" + ex.Message + _MSG_APP_EXIT);
                    return;
                }
            }
            else if (fLabDefault)
            {
                try
                {
                    config = MuConf.LabDefault;
                    fileConf = _internalDefaults;
                }
                catch (Exception ex)
                {
                    Log.MsgBoxErr("Error loading config for lab default mode.\nInternal message:\n" + ex.Message + _MSG_APP_EXIT);
                    return;
                }
            }
            else
            {
                try
                {
                    // Not debug mode, try to find the given config file, or ask for alternative
                    if (!File.Exists(fileConf))
                    {
                        // The prompt repeats until the user picks an existing file, chooses
                        // internal defaults, or cancels; a browse dialog that is closed or returns
                        // a missing file shows the prompt again. Cancel, or closing the message
                        // box, returns from Main.
                        bool done=false;
                        while (!done)
                        {
                            DialogResult dlgConfResult = MessageBox.Show("Error: Could not find config file:\n" +
                                                        fileConf + "\nSelect Yes if you want to browse for another config file,\n" +
                                                        "No to continue in developer mode with internal defaults or\nCancel to quit application.\n",
                                                        "muCap", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error);
                            if (dlgConfResult == DialogResult.Yes)
                            {
                                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                                openFileDialog1.Title = "muCap: Open config file.";
                                openFileDialog1.Filter = "muCap config (*.conf)|*.conf|All files (*.*)|*.*";
                                openFileDialog1.FilterIndex = 1;
                                openFileDialog1.RestoreDirectory = true;
                                if (openFileDialog1.ShowDialog() == DialogResult.OK &&
                                        File.Exists(openFileDialog1.FileName))
                                {
                                    fileConf = openFileDialog1.FileName;
                                    done=true;
                                }
                            }
                            else if (dlgConfResult == DialogResult.No)
                            {
                                // developer default
                                fDebugMode = true;
                                fileConf=_internalDefaults;
                                // Setting fDebugMode here skips the file load and directory change
                                // below and leads to the webcam prompt later.
                                config = MuConf.MinimalDevMode;
                                done = true;
                            }
                            else
                                return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.MsgBoxErr("Error: Failed to set config file path. Internal Message:\n" +
                                    ex.Message+"\n"+ex.StackTrace +
                                    _MSG_APP_EXIT);
                    return;
                }
            }
			
			// if not debug, try to load config. If error, ask user to continue in dev mode.
            if (!fDebugMode && !fLabDefault)
            {
                try
                {
                    // The config starts from the lab default values before the file is applied to
                    // that instance.
                    config = MuConf.LabDefault;
                    config.LoadFile(fileConf);
                }
                catch (Exception ex)
                {
                    DialogResult dlgConfResult = MessageBox.Show("Error loading config file\n" +
                                                fileConf +"\nInternal message:\n"+
                                                ex.Message+"\n"+
                                                "Continue in developer mode with internal default values?",
                                                "muCap", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    
                    // Yes switches to developer mode; because fDebugMode becomes true, the working
                    // directory change is skipped and the webcam prompt is offered.
                    if (dlgConfResult==DialogResult.Yes)
                    {
                        fileConf=_internalDefaults;
                        fDebugMode=true;
                        config = MuConf.MinimalDevMode;
                    }
                    else
                        return;
                }
            }

			// if not using debug defaults, loadfile would have overwritten whatever one has the file path set
			// so we change this here *after* the config file was read.
            if (!fDebugMode && !fLabDefault)
            {
                // Starts empty so the error message can still print it if GetFullPath throws
                // before the folder name is known.
                string dirNameConf="";
                try
                {
                    string fullPathConf = Path.GetFullPath(fileConf);
                    dirNameConf = Path.GetDirectoryName(fullPathConf);
                    // From here on, relative paths in the config resolve against the config file's
                    // folder; for D:\lab\mucap.conf the working directory becomes D:\lab.
                    Environment.CurrentDirectory = dirNameConf;
                }
                catch(Exception ex)
                {
                    if (MessageBox.Show("Error changing working directory to same as config file directory: " +
                                        fileConf + "\n" +
                                        dirNameConf + "\nInternal message:\n"+
                                        ex.Message+"\nContinue in current working directory?:\n"+
                                        Environment.CurrentDirectory+"\n"+
                                        "(Relative paths will be relative to muCap.exe, not your config file.)",
                                        "muCap", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                        return;
                }
            }
            
            // If we're in debug mode, punch up a webcam
            if (fDebugMode)
            {
                try
                {
                    // Requires both a video and an audio device, the same pair the camera check
                    // further down demands.
                    if (DirectX.Capture.Filters.VideoInputDevices.Count > 0 && DirectX.Capture.Filters.AudioInputDevices.Count > 0)
                    {
                        if (Log.MsgBoxYN("Found a video device, capture first webcam?")==DialogResult.Yes)
                            config.CaptureCamera = true;
                    }
                    
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error choosing camera for debug mode.\nInternal message:\n" +
                                    ex.Message + _MSG_APP_EXIT, "muCap", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            
			// check for some obvious problems.
            try
            {
                // Each failed check throws and is caught below, which shows the message and exits;
                // the Yes/No warnings in this block return directly when the user declines.
                if (!config.CaptureCamera && !config.CaptureScreen)
                    throw new InvalidOperationException("Nothing to capture. Activate webcam capture, screen capture or both.");
                // if NN < 0
                if (config.MultiRecNumber<0)
                    throw new ArgumentException("MultiRecordNumber is negative.");
                // if multi rec 
                if (config.MultiRecord)
                {
                    // need NN
                    // if no %nn%, error msg
                    bool fTickPattern = config.TicksFilePathRawNum.Contains("%nn%");
                    // Multi-record mode needs the %nn% number field in both the ticks and the
                    // video file name, so successive recordings get distinct files.
                    bool fVideoPattern = config.VideoFilePathRawNum.Contains("%nn%");
                    
                    // The both-missing case is checked first so the message can name both names at
                    // once rather than only the first one found.
                    if (!fTickPattern && !fVideoPattern )
                        throw new ArgumentException("MultiRecord active but no number field in ticks and video file names.");
                    if (!fTickPattern)
                        throw new ArgumentException("MultiRecord active but no number field in ticks file name.");    
                    if (!fVideoPattern)
                        throw new ArgumentException("MultiRecord active but no number field in video file name.");
              }
                else
				{
					// single rec, warn if we have number patterns
					// 2010-06-16: only warn if one or both patterns exist, but not when both non-existant, because in this 
					// case we should probably not warn at all, "don't warn if muCap.conf doesn't contain any %nn% ".
					bool fTickPattern = config.TicksFilePathRawNum.Contains("%nn%");
                    // In single-record mode a %nn% field is only a warning; with neither name
                    // containing one there is no prompt at all.
                    bool fVideoPattern = config.VideoFilePathRawNum.Contains("%nn%");
					
					if(fTickPattern && fVideoPattern)
					{
						if(Log.MsgBoxWarnYN("MultiRecord off but video and marker record filenames contain %nn%.\n"+
										  "Select Yes to continue with these filenames or No to quit.")== DialogResult.No)
							return;
					}
					else if(fTickPattern)
					{
						if(Log.MsgBoxWarnYN("MultiRecord off but marker record filename contains %nn%.\n"+
										  "Select Yes to continue with this filename or No to quit.")== DialogResult.No)
							return;
					}
					else if(fVideoPattern)
					{
						if(Log.MsgBoxWarnYN("MultiRecord off but video filename contains %nn%.\n"+
										  "Select Yes to continue with this filename or No to quit.")== DialogResult.No)
							return;
					}
				}
				
				// video capture needs both a video and an audio device
				if(config.CaptureCamera)
				{
					int audioCount = DirectX.Capture.Filters.AudioInputDevices.Count;
					int videoCount = DirectX.Capture.Filters.VideoInputDevices.Count;
					
					if(videoCount < 1)
						throw new ArgumentException("No video capture device found.");
					if(audioCount < 1)
						throw new ArgumentException("No audio capture device found. Unfortunately, we need one for "+
													"video capture to work.");
                    // VideoDeviceNumber counts from 0; with 2 devices (indices 0 and 1), a
                    // configured 2 gives 2 >= 2, so the user is asked, and Yes resets it to 0.
                    if (config.VideoDeviceNumber >= videoCount)
                    {
                        if (Log.MsgBoxWarnYN("Configured video device " +config.VideoDeviceNumber+ " (counting from 0), but only "+
                            videoCount+" devices present. Select Yes to use first available, or No to quit.") == DialogResult.Yes)
						    config.VideoDeviceNumber=0;
                        else
                           return;
                    }
				}
            }
            catch (Exception ex)
            {
                // Catches every exception thrown by the checks above and exits after showing the
                // message.
                Log.MsgBoxErr("Error: invalid setting:\n"+ex.Message+_MSG_APP_EXIT);
                return;
            }
            
            // warn if files exist
            try
            {
                // Warn if we're about to overwrite any multi-record tick file.
                if (config.MultiRecord)
                {
                    if (config.CaptureScreen)
                    {
                        // The directory comes from the resolved TicksFilePath, while the file
                        // pattern comes from the raw name with %nn% replaced by ?? wildcards;
                        // ticks_%nn%.txt becomes ticks_??.txt and matches an existing
                        // ticks_01.txt.
                        string tickfname = Path.GetFileName(config.TicksFilePathRawNum);
                        string tickwild = tickfname.Replace("%nn%", "??");
                        // GetFullPath resolves against the working directory set earlier, so
                        // relative names land in the config file's folder.
                        string tickdir = Path.GetDirectoryName(Path.GetFullPath(config.TicksFilePath));
                        string[] tickFiles = Directory.GetFiles(tickdir, tickwild);
                        
                        if ((tickFiles.Length>0) && Log.MsgBoxWarnYN("At least one marker records file with the pattern "+tickwild +
                                                                    "\nalready exists. Overwrite and continue?") ==DialogResult.No)
                            return;
                    }
                    if (config.CaptureCamera)
                    {                    
                        string videoName = Path.GetFileName(config.VideoFilePathRawNum);					
                        string videoWild = videoName.Replace("%nn%", "??");
                        string videoDir = Path.GetDirectoryName(Path.GetFullPath(config.VideoFilePath));
                        string[] videoFiles = Directory.GetFiles(videoDir, videoWild);
                        if ((videoFiles.Length>0) && Log.MsgBoxWarnYN("At least one video file with the pattern "+videoWild +
                                                                    "\nalready exists. Overwrite and continue?") ==DialogResult.No)
                            return;
                    }
                }
                else
                {
                    // Single-record mode checks the exact paths, and only for outputs that are
                    // switched on: the marker file for screen capture and the video file for
                    // camera capture.
                    if (config.CaptureScreen && File.Exists(config.TicksFilePath) && 
                            Log.MsgBoxWarnYN("Marker Records file "+config.TicksFilePath+
                                            "\nalready exists. Overwrite and continue?") == DialogResult.No)
                        return;
                    if (config.CaptureCamera && File.Exists(config.VideoFilePath) && 
                           Log.MsgBoxWarnYN("Video record destination "+config.VideoFilePath+
                                           "\nalready exists. Overwrite and continue?")==DialogResult.No)
                        return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:\n"+ex.Message+_MSG_APP_EXIT,"muCap",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }

            // Finally, load marker definitions file
            try
            {
                // Created first so markers is an empty collection, not null, when no definitions
                // path is set, and also when loading throws and the user chooses to continue,
                // since the assignment below does not complete.
                markers = new MuEventMarkerCollection();
                if (config.MarkerDefsPath != "")
                {
                    markers = MuHelper.LoadMarkerTypes(config.MarkerDefsPath);
                }
            }
            catch (Exception ex)
            {
                if (MessageBox.Show("While loading config file:\n"+fileConf +
                                    "\nError loading marker definitions file\n"+ 
                                    config.MarkerDefsPath + "\nInternal message:\n" +
                                    ex.Message + "\nSelect Yes if you want to continue without marker definitions or\nNo to exit application",
                                    "muCap Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;
            }
            


			// Finally, run the damn thing!
            try
            {
                // Runs the message loop until the context exits; exceptions thrown while building
                // MuCapContext, including from the MuCapture constructor, are caught here.
                Application.Run(new MuCapContext(config,markers));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error initializing capture:\n"+
                                ex.Message+        			
                                _MSG_APP_EXIT, "muCap", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Being a static field keeps the mutex referenced for the whole run, so ownership is held
        /// until the process ends.
        /// </summary>
        static Mutex mut=new Mutex(true,"muCapMutex");
		

        /// <summary>
        /// No MainForm is set, so closing the ClientForm does not end the message loop; the loop
        /// ends when the capture object raises QuitRequest and Application.Exit is called.
        /// </summary>
        private class MuCapContext : ApplicationContext
        {
            MuCapture cap;
            ClientForm clForm1;
            
            public MuCapContext(MuConf config, MuEventMarkerCollection markers)
            {
                // No WindowsFormsSynchronizationContext is installed until a control is created,
                // so one is set here before MuCapture is built on this UI thread.
                if (SynchronizationContext.Current == null)
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                }

                // Started before the capture object is built; the collected list is printed in
                // exitThread at shutdown.
                MuPerformance.StartWatch();
                cap = new MuCapture(config, markers);

                // ThreadExit is raised when this context's message loop ends, which is where
                // capture shutdown is triggered.
                ThreadExit += new System.EventHandler(MuCapContext_ThreadExit);
                cap.QuitRequest += new EventHandler<EventArgs>(cap_QuitRequest);
                
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                
                // The runtime still ends the process after this handler runs; the handler only
                // shows the message.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                                                    
                // Also, open the user interface dialog aka ClientForm.
                if (config.GraphicMode)
                {
                    clForm1 = new ClientForm(cap);
                    clForm1.Show();
                }            
            }

            void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
            {
                Log.MsgBoxErr("Critical Internal Error. \nExiting application.");
            }
            
            void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
            {
                Log.MsgBoxErr("Critical internal error. \nExiting application."+
                                e.Exception.Message + "\n" + e.Exception.StackTrace);
            }


            void MuCapContext_ThreadExit(object sender, EventArgs e)
            {
                try
                {
                    // Send runs exitThread on the capture object's own context and blocks until it
                    // finishes; any exception is swallowed so the rest of shutdown goes on.
                    cap.CaptureThreadContext.Send(new System.Threading.SendOrPostCallback(exitThread), null);
                }
                catch
                {}
            }
            
            private void exitThread(object o)
            {
                // Printed before the capture is stopped.
                MuPerformance.PrintList();
                // Stop is called only on a capture object that is not yet disposed; Dispose
                // follows in either case.
                if (cap != null && !cap.IsDisposed)
                {
                    cap.Stop();
                }
                cap.Dispose();
            }
            
            void cap_QuitRequest(object sender, EventArgs e)
            {
                // Application.Exit closes open forms and ends the loop, which raises ThreadExit
                // and so leads to the capture shutdown in exitThread.
                Application.Exit();
            }
        }        
    }
}
