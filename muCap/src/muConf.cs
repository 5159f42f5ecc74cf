using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml.Serialization;

namespace CynoVik
{
    /// <summary>
    /// Application settings. Field initializers are the lab defaults, LoadFile overrides only the
    /// keys present in the file, and SaveToFile can write just the values that differ from those
    /// defaults.
    /// </summary>
    public class MuConf
    {  
        #region WILDCARDS (literals)
        /// <summary>
        /// Hostname wildcard. This is to be replaced with name of this computer before writing files.
        /// </summary>
        public const string WCARDHOSTNAME = "%PC%";
        /// <summary>
        /// The lower-case form is replaced with the machine name as it is, and the upper-case form
        /// with the machine name in upper case. String.Replace is case sensitive, so a mixed form
        /// such as %Pc% is left untouched.
        /// </summary>
        public const string WCARDHOSTNAMENOCASE = "%pc%";
        /// <summary>
        /// Expands to MultiRecNumber as at least two digits, for example 3 gives 03 and 120 gives
        /// 120.
        /// </summary>
        public const string WCARDMULTIRECCOUNT = "%nn%";
        #endregion

        #region CONFIGURATION VALUES
        private bool _allowQuit = false;            // Allow Esc keypress to close the programs, or say we are using a TV-remote? Contols WinForm Closing.
        /// <summary>
        /// App setting. Allow user to quit the application (esc key)
        /// </summary>
        public bool AllowQuit { get { return _allowQuit; } set { _allowQuit = value; } }

        private bool _showDebugWindow = false;            // Allow the display the console window
        /// <summary>
        /// App setting. Show debug window (console).
        /// </summary>
        public bool ShowDebugWindow { get { return _showDebugWindow; } set { _showDebugWindow = value; } }

        private bool _graphicMode = false;            // Show GUI
        /// <summary>
        /// App setting. Show graphical user interface.
        /// </summary>
        public bool GraphicMode { get { return _graphicMode; } set { _graphicMode = value; } }

        private bool _multiRec = false;            // Run serie of tests. Will re-init and wait.
        /// <summary>
        /// App setting. Allow multiple test passes in the scope of one data set. File names will be extended with multirec counter. Eg "_01", "_02"...
        /// </summary>
        public bool MultiRecord { get { return _multiRec; } set { _multiRec = value; } }

        private bool _captureCamera = true;            // Record video output? Slow. +capture USB device must be plugged in.
        /// <summary>
        /// Video capture engine settings. Enable camera capture.
        /// </summary>
        public bool CaptureCamera { get { return _captureCamera; } set { _captureCamera = value; } }

        private bool _captureScreen = true;            // Enable subject screen intensity monitoring (the algo).
        /// <summary>
        /// Video capture engine settings. Enable (screencapture and intensity-based color captuing for) marker attachment.
        /// </summary>
        public bool CaptureScreen { get { return _captureScreen; } set { _captureScreen = value; } }

        private bool _triggerIdleActive = true;
        /// <summary>
        /// Is the Idle-trigger color allowed?
        /// </summary>
        public bool PxTriggerIdleActive { get { return _triggerIdleActive; } set { _triggerIdleActive = value; } }

        private bool _triggerRunActive = true;
        /// <summary>
        /// Is the Run-trigger color allowed?
        /// </summary>
        public bool PxTriggerRunActive { get { return _triggerRunActive; } set { _triggerRunActive = value; } }

        private bool _triggerPauseActive = true;
        /// <summary>
        /// Is the Pause-trigger color allowed?
        /// </summary>
        public bool PxTriggerPauseActive { get { return _triggerPauseActive; } set { _triggerPauseActive = value; } }

        private bool _triggerEndActive = true;
        /// <summary>
        /// Is the End-trigger color allowed?
        /// </summary>
        public bool PxTriggerEndActive { get { return _triggerEndActive; } set { _triggerEndActive = value; } }

        private bool _triggerQuitActive = true;
        /// <summary>
        /// Is the Quit-trigger color allowed?
        /// </summary>
        public bool PxTriggerQuitActive { get { return _triggerQuitActive; } set { _triggerQuitActive = value; } }

        /// <summary>
        /// The raw template is stored and the wildcards are expanded on each read, so a change to
        /// MultiRecNumber is reflected by the next read of the path.
        /// </summary>
        private string _videofilepath = WCARDHOSTNAME + ".wmv";
        /// <summary>
        /// Path where the captured video should be saved to. 
        /// </summary>
        public string VideoFilePath { get { return replaceWcards(_videofilepath, true); } }

        /// <summary>
        /// Expands the host name but keeps %nn%, so the result is still a template for later
        /// passes.
        /// </summary>
        public string VideoFilePathRawNum { get { return replaceWcards(_videofilepath, false); } }

        public string VideoFilePathRaw { get { return _videofilepath; } set { _videofilepath = value; } }

        private string _csvtickspath = WCARDHOSTNAME + ".csv";
        /// <summary>
        /// Path where ticks should be saved to. 
        /// </summary>
        public string TicksFilePath { get { return replaceWcards(_csvtickspath, true); } }

        public string TicksFilePathRawNum { get { return replaceWcards(_csvtickspath, false); } }
        
        public string TicksFilePathRaw { get { return _csvtickspath; } set { _csvtickspath = value; } }

        private string _csvdefpath = "";        
        /// <summary>
        /// Path where marker definition file can be found. Mandatory if Captire
        /// </summary>
        public string MarkerDefsPath { get { return _csvdefpath; } set { _csvdefpath = value; } }


        /// <summary>
        /// The five trigger defaults are distinct near-white greys, so no two states share a
        /// colour. The idle colour is stored and saved but is not used by the capture state logic.
        /// </summary>
        private ColorBGR _triggerIdleCol = ColorBGR.From(241, 241, 241);
        /// <summary>
        /// The state color idle(ready)
        /// </summary>
        public ColorBGR PxTriggerIdleColor { get { return _triggerIdleCol; } set { _triggerIdleCol = value; } }

        private ColorBGR _triggerRunCol = ColorBGR.From(242, 242, 242);
        /// <summary>
        /// The state color go!
        /// </summary>
        public ColorBGR PxTriggerRunColor { get { return _triggerRunCol; } set { _triggerRunCol = value; } }

        private ColorBGR _triggerPauseCol = ColorBGR.From(243, 243, 243);
        /// <summary>
        /// The state color pause
        /// </summary>
        public ColorBGR PxTriggerPauseColor { get { return _triggerPauseCol; } set { _triggerPauseCol = value; } }

        private ColorBGR _triggerEndCol = ColorBGR.From(244, 244, 244);
        /// <summary>
        /// The state color end (test end)
        /// </summary>
        public ColorBGR PxTriggerEndColor { get { return _triggerEndCol; } set { _triggerEndCol = value; } }

        private ColorBGR _triggerQuitCol = ColorBGR.From(245, 245, 245);
        /// <summary>
        /// The state color quit
        /// </summary>
        public ColorBGR PxTriggerQuitColor { get { return _triggerQuitCol; } set { _triggerQuitCol = value; } }

        private Point _pixelPos = new Point(20, 24); // Position of the pixel which we will use to used to monitor screen intensity
        /// <summary>
        /// Pixel position. Position of the pixel which we will use to used to monitor screen intensity
        /// </summary>
        public Point ScreenPixelPos { get { return _pixelPos; } set { _pixelPos = value; } }

        /// <summary>
        /// Counts from 1. Each MultiRecord re-arm increments it, and it is saved like any other
        /// setting, so the next run of the program continues the numbering.
        /// </summary>
        private int _multiRecNum = 1;
        /// <summary>
        /// Multiple tests subject to the single data set. If greater than 1 is given, file names might get extened with %nn%.
        /// </summary>
        public int MultiRecNumber { get { return _multiRecNum; } set { _multiRecNum = value; } }
        /// <summary>
        /// Used as an index into the DirectShow video input device list. A value outside that list
        /// makes capture construction fail.
        /// </summary>
        private int _videoDeviceNum;
        /// <summary>
        /// Video device identifier. This mus be remembered when new instance of object capture is being initialized in order to restore the
        /// device. Otherwise, the running program using previously loaded configuration will fail on video initialization.
        /// </summary>
        public int VideoDeviceNumber { get { return _videoDeviceNum; } set { _videoDeviceNum = value; } }
        #endregion
        #region DEFAULT CONFIGURATIONS
        /// <summary>
        /// Private so that instances come only from the default factories; loading from a file
        /// happens after one of these.
        /// </summary>
        private MuConf()
        {
        }
        /// <summary>Configuration file with user defaults</summary>
        private static MuConf createMinDevMode()
        {
            MuConf o = new MuConf();
            o.GraphicMode = true;
            o.ShowDebugWindow = true;
            o.CaptureCamera = false;
            o.AllowQuit = true;
            return o;
        }
        /// <summary>Configuration file with user defaults</summary>
        public static MuConf MinimalDevMode
        {
            get
            {
                return createMinDevMode();
            }
        }
        /// <summary>Configuration file with developer defaults</summary>
        public static MuConf LabDefault
        {
            // A new instance is built on every read, so callers may change it without affecting
            // other defaults. SaveToFile compares against it.
            get
            {
                return new MuConf();
            }
        }
        #endregion
        #region OPEN
        /// <summary>
        /// Load configuration file from the given path
        /// </summary>
        /// <param name="configFilePath">path of the configuration file</param>
        public void LoadFile(string configFilePath)
        {
            // Keys are matched exactly and with case sensitivity. An unknown key aborts loading
            // with an ArgumentException, and settings read before it are already applied, so the
            // object can be left partly loaded.
            Dictionary<string, string> cfg = CsvFile.LoadDic<string, string>(configFilePath);
            foreach (KeyValuePair<string, string> config in cfg)
            {
                try
                {
                    switch (config.Key)
                    {
                        case "ShowDebugWindow": _showDebugWindow = Convert.ToBoolean(config.Value); break;
                        case "AllowQuit": _allowQuit = Convert.ToBoolean(config.Value); break;
                        case "GraphicMode": _graphicMode = Convert.ToBoolean(config.Value); break;
                        case "MultiRecord": _multiRec = Convert.ToBoolean(config.Value); break;

                        case "CaptureCamera": _captureCamera = Convert.ToBoolean(config.Value); break;
                        case "CaptureScreen": _captureScreen = Convert.ToBoolean(config.Value); break;

                        case "PxTriggerIdleActive": _triggerIdleActive = Convert.ToBoolean(config.Value); break;
                        case "PxTriggerRunActive": _triggerRunActive = Convert.ToBoolean(config.Value); break;
                        case "PxTriggerPauseActive": _triggerPauseActive = Convert.ToBoolean(config.Value); break;
                        case "PxTriggerEndActive": _triggerEndActive = Convert.ToBoolean(config.Value); break;
                        case "PxTriggerQuitActive": _triggerQuitActive = Convert.ToBoolean(config.Value); break;

                        case "VideoFilePath": _videofilepath = config.Value; break;
                        case "TicksFilePath": _csvtickspath = config.Value; break;
                        case "MarkerDefsPath": _csvdefpath = config.Value; break;

                        case "ScreenPixelPos":
                            // Accepts forms such as (20,24), "20;24" or 20,24. The brackets and
                            // quotes are stripped and exactly two parts are required. Surrounding
                            // spaces are tolerated by Convert.ToInt32.
                            string pos = config.Value.Replace("(", "");
                            pos = pos.Replace(")", "");
                            pos = pos.Replace("\"", "");
                            string[] coords = pos.Split(',', ';');
                            if (coords.Length == 2)
                            {
                                _pixelPos = new Point(Convert.ToInt32(coords[0]), Convert.ToInt32(coords[1]));
                            }
                            else
                            {
                                throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                            }
                            break;
                        case "PxTriggerIdleColor":
                            #region setting color
                            // Any parse failure, of whatever exception type, is rethrown as
                            // ArgumentException naming the key and the value.
                            try
                            {
                                _triggerIdleCol = ColorBGR.Parse(config.Value);
                            }
                            catch 
                            {
                                throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                            }
                            #endregion
                            break;
                        case "PxTriggerRunColor":
                                #region setting color
                            try
                            {
                                _triggerRunCol = ColorBGR.Parse(config.Value);
                            }
                            catch
                            {
                                throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                            }
                            #endregion
                            break;
                        case "PxTriggerPauseColor":
                                #region setting color
                            try
                            {
                                _triggerPauseCol = ColorBGR.Parse(config.Value);
                            }
                            catch 
                            {
                                throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                            }
                            #endregion
                            break;
                        case "PxTriggerEndColor":
                                #region setting color
                            try
                            {
                                _triggerEndCol = ColorBGR.Parse(config.Value);
                            }
                            catch 
                            {
                                throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                            }
                            #endregion
                            break;
                        case "PxTriggerQuitColor":
                                #region setting color
                            try
                            {
                                _triggerQuitCol =  ColorBGR.Parse(config.Value);
                            }
                            catch 
                            {
                                throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                            }
                            #endregion
                            break;
                        // Non-numeric values raise FormatException, which the outer catch wraps.
                        // An overflowing number raises OverflowException, which escapes unwrapped.
                        case "MultiRecNumber": _multiRecNum = Convert.ToInt32(config.Value); break;
                        case "VideoDeviceNumber": _videoDeviceNum = Convert.ToInt32(config.Value); break;
                        default: throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value);
                    }
                }
                catch (FormatException ex)
                {
                    // Only FormatException is wrapped here, for example a boolean value that is
                    // not True or False. Other exceptions pass through unchanged.
                    throw new ArgumentException("Invalid value in " + config.Key + ": " + config.Value,ex);
                }
            }
        }
        #endregion
        #region SAVE


        /// <summary>
        /// Save configuration file to the given path. 
        /// </summary>
        /// <param name="configFilePath">path of the configuration file</param>
        /// <param name="shortFormat">if true only non-default config values will be saved, thus shortening the file</param>
        public void SaveToFile(string configFilePath, bool shortFormat = true)
        {
            // Keys are added in alphabetical order. Whether the file keeps that order depends on
            // how CsvFile.SaveDic enumerates the dictionary.
            Dictionary<object, object> cfg = new Dictionary<object, object>();
            // impact on performance is negligebtle, but the code is much more maintainable when every line is in alphabeta order.

            MuConf def = LabDefault;
            if (!shortFormat || AllowQuit != def.AllowQuit)
                cfg.Add("AllowQuit", AllowQuit);
            if (!shortFormat || CaptureCamera != def.CaptureCamera)
                cfg.Add("CaptureCamera", CaptureCamera);
            if (!shortFormat || CaptureScreen != def.CaptureScreen)
                cfg.Add("CaptureScreen", CaptureScreen);
            if (!shortFormat || GraphicMode != def.GraphicMode)
                cfg.Add("GraphicMode", GraphicMode);
            if (!shortFormat || MarkerDefsPath != def.MarkerDefsPath)
               cfg.Add("MarkerDefsPath", MarkerDefsPath);
            if (!shortFormat || MultiRecNumber != def.MultiRecNumber)
                cfg.Add("MultiRecNumber", MultiRecNumber);
            if (!shortFormat || MultiRecord != def.MultiRecord)
                cfg.Add("MultiRecord", MultiRecord);
            if (!shortFormat || PxTriggerEndActive != def.PxTriggerEndActive)
                cfg.Add("PxTriggerEndActive", PxTriggerEndActive);
            if (!shortFormat || PxTriggerEndColor != def.PxTriggerEndColor)
                cfg.Add("PxTriggerEndColor", PxTriggerEndColor);
            if (!shortFormat || PxTriggerIdleActive != def.PxTriggerIdleActive)
                cfg.Add("PxTriggerIdleActive", PxTriggerIdleActive);
            if (!shortFormat || PxTriggerIdleColor != def.PxTriggerIdleColor)
                cfg.Add("PxTriggerIdleColor", PxTriggerIdleColor);
            if (!shortFormat || PxTriggerPauseActive != def.PxTriggerPauseActive)
                cfg.Add("PxTriggerPauseActive", PxTriggerPauseActive);
            if (!shortFormat || PxTriggerPauseColor != def.PxTriggerPauseColor)
                cfg.Add("PxTriggerPauseColor", PxTriggerPauseColor);
            if (!shortFormat || PxTriggerQuitActive != def.PxTriggerQuitActive)
                cfg.Add("PxTriggerQuitActive", PxTriggerQuitActive);
            if (!shortFormat || PxTriggerQuitColor != def.PxTriggerQuitColor)
                cfg.Add("PxTriggerQuitColor", PxTriggerQuitColor);
            if (!shortFormat || PxTriggerRunActive != def.PxTriggerRunActive)
                cfg.Add("PxTriggerRunActive", PxTriggerRunActive);
            if (!shortFormat || PxTriggerRunColor != def.PxTriggerRunColor)
                cfg.Add("PxTriggerRunColor", PxTriggerRunColor);
            // Written as X,Y with no brackets, which is one of the forms LoadFile accepts.
            if (!shortFormat || ScreenPixelPos != def.ScreenPixelPos)
                cfg.Add("ScreenPixelPos", ScreenPixelPos.X.ToString() + "," + ScreenPixelPos.Y.ToString());
            if (!shortFormat || ShowDebugWindow != def.ShowDebugWindow)
                cfg.Add("ShowDebugWindow", ShowDebugWindow);
            // The raw templates are saved so the wildcards survive a round trip and are expanded
            // again on the next load.
            if (!shortFormat || TicksFilePathRaw != def.TicksFilePathRaw)
                cfg.Add("TicksFilePath", TicksFilePathRaw);
            if (!shortFormat || VideoDeviceNumber != def.VideoDeviceNumber)
                cfg.Add("VideoDeviceNumber", VideoDeviceNumber);
            if (!shortFormat || VideoFilePathRaw != def.VideoFilePathRaw)
                cfg.Add("VideoFilePath", VideoFilePathRaw);

            CsvFile.SaveDic(cfg, configFilePath);
        }

        #endregion
        public void ValidateOrException()
        {
        }

        /// <summary>
        /// The lower-case host wildcard is replaced first, so each form gets its own casing.
        /// </summary>
        private string replaceWcards(string source, bool replaceNum = true)
        {
            string ret = source.Replace(WCARDHOSTNAMENOCASE, Environment.MachineName);
            ret = ret.Replace(WCARDHOSTNAME, Environment.MachineName.ToUpper());
            if(replaceNum)ret = ret.Replace(WCARDMULTIRECCOUNT, MultiRecNumber.ToString("D2"));
            return ret;
        }
    }
}
