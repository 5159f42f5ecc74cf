/*
 * Holds the muCap settings, with field initializers as the lab defaults, and reads them from and
 * writes them to a key/value CSV file through CsvFile. LoadFile applies each key to a fresh or
 * existing instance, and SaveToFile builds a dictionary keyed by the same names, so a saved file
 * loads back into equal settings. Each call to LabDefault builds a new instance, which LoadFile
 * overwrites and SaveToFile uses as its baseline for comparison. The path properties come in three
 * forms: the raw text with wildcards, the text with every wildcard filled in, and the text with
 * only the host-name wildcards filled in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CynoVik
{
    public class MuConf
    {
        /// <summary>
        /// Replaced with the machine name in upper case by replaceWcards.
        /// </summary>
        public const string WCARDHOSTNAME = "%PC%"; 
        public const string WCARDHOSTNAMENOCASE = "%pc%"; //uses host name as is
        /// <summary>
        /// Replaced with MultiRecNumber as at least two digits, so 3 gives "03" and 123 gives
        /// "123".
        /// </summary>
        public const string WCARDMULTIRECCOUNT = "%nn%";

        //user 
        private bool _allowQuit;
        private bool _showDebugWindow;
        private bool _graphicMode;
        private bool _multiRec;
        private int _videoDeviceNum;

        public bool AllowQuit { get { return _allowQuit; } set { _allowQuit = value; } }
        public bool ShowDebugWindow { get { return _showDebugWindow; } set { _showDebugWindow = value; } }
        public bool GraphicMode { get { return _graphicMode; } set { _graphicMode = value; } }
        public bool MultiRecord { get { return _multiRec; } set { _multiRec = value; } }

        public bool CaptureCamera { get { return _captureCamera; } set { _captureCamera = value; } }
        public bool CaptureScreen { get { return _captureScreen; } set { _captureScreen = value; } }
        public bool PxTriggerIdleActive { get { return _triggerIdleActive; } set { _triggerIdleActive = value; } }
        public bool PxTriggerRunActive { get { return _triggerRunActive; } set { _triggerRunActive = value; } }
        public bool PxTriggerPauseActive { get { return _triggerPauseActive; } set { _triggerPauseActive = value; } }
        public bool PxTriggerEndActive { get { return _triggerEndActive; } set { _triggerEndActive = value; } }
        public bool PxTriggerQuitActive { get { return _triggerQuitActive; } set { _triggerQuitActive = value; } }

        /// <summary>
        /// With machine name "Lab-7" and MultiRecNumber 3, the raw path "%PC%_%nn%.wmv" reads back
        /// as "LAB-7_03.wmv".
        /// </summary>
        public string VideoFilePath { get 
            {
                return replaceWcards(_videofilepath);
            } 
        }
        /// <summary>
        /// Keeps %nn% in place, so "%PC%_%nn%.wmv" on "Lab-7" becomes "LAB-7_%nn%.wmv", ready for
        /// the record number to be filled in later.
        /// </summary>
        public string VideoFilePathRawNum
        {
            get
            {
                return replaceWcards(_videofilepath, false);
            }
        }
        /// <summary>
        /// The raw form is what LoadFile sets and SaveToFile writes, so the wildcards survive a
        /// round trip.
        /// </summary>
        public string VideoFilePathRaw { get { return _videofilepath; } set { _videofilepath = value; } }

        public string TicksFilePath { get 
            {
                return replaceWcards(_csvtickspath);
            } 
        }
        public string TicksFilePathRawNum
        {
            get
            {
                return replaceWcards(_csvtickspath, false);
            }
        }
        public string TicksFilePathRaw { get { return _csvtickspath; } set { _csvtickspath = value; } }
        public string MarkerDefsPath { get { return _csvdefpath; } set { _csvdefpath = value; } }

        public ColorBGR PxTriggerIdleColor { get { return _triggerIdleCol; } set { _triggerIdleCol = value; } }
        public ColorBGR PxTriggerRunColor { get { return _triggerRunCol; } set { _triggerRunCol = value; } }
        public ColorBGR PxTriggerPauseColor { get { return _triggerPauseCol; } set { _triggerPauseCol = value; } }
        public ColorBGR PxTriggerEndColor { get { return _triggerEndCol; } set { _triggerEndCol = value; } }
        public ColorBGR PxTriggerQuitColor { get { return _triggerQuitCol; } set { _triggerQuitCol = value; } }

        public Point ScreenPixelPos { get { return _pixelPos; } set { _pixelPos = value; } }
        public int MultiRecNumber { get { return _multiRecNum; } set { _multiRecNum = value; } }
        public int VideoDeviceNumber { get { return _videoDeviceNum; } set { _videoDeviceNum = value; } }

        //default for minimal developer mode
        public static MuConf MinimalDevMode { get { return createMinDevMode(); } }
        //for lab
		public static MuConf LabDefault { get { return new MuConf(); } }

        //instance private              
		private bool _captureCamera = true;
		private bool _captureScreen = true;
		private bool _triggerIdleActive = true;
		private bool _triggerRunActive = true;
		private bool _triggerPauseActive = true;
		private bool _triggerEndActive = true;
		private bool _triggerQuitActive = true;
		//%pc% in lowercase is replaced with computer name as is
		//%PC% in uppercase is replaced with computer name in uppercase
        private string _videofilepath = "%PC%.wmv";
        /// <summary>
        /// Unlike the two path fields, the marker definitions path has no wildcard-expanding getter
        /// and is used exactly as stored.
        /// </summary>
        private string _csvtickspath = "%PC%.csv";
        private string _csvdefpath = "";
		/// <summary>
		/// The five trigger colours differ from each other, so each trigger state has its own pixel
		/// value by default.
		/// </summary>
		private ColorBGR _triggerIdleCol = ColorBGR.From(241,241,241);
		private ColorBGR _triggerRunCol = ColorBGR.From(242,242,242);
		private ColorBGR _triggerPauseCol = ColorBGR.From(243,243,243);
		private ColorBGR _triggerEndCol = ColorBGR.From(244,244,244);
		private ColorBGR _triggerQuitCol = ColorBGR.From(245, 245, 245);
		/// <summary>
		/// Default position of the trigger pixel, written back by SaveToFile as "20,24" when a full
		/// file is saved.
		/// </summary>
		private Point _pixelPos = new Point(20, 24);
		/// <summary>
		/// The fields declared without initializers (AllowQuit, ShowDebugWindow, GraphicMode,
		/// MultiRecord, VideoDeviceNumber) default to false or 0.
		/// </summary>
		private int _multiRecNum = 1;

        /// <summary>
        /// Private, so instances come only from LabDefault or MinimalDevMode and always start from
        /// the field initializers.
        /// </summary>
        private MuConf()
        {

        }

        /// <summary>
        /// Starts from the lab defaults and changes four settings, so saving it in short format
        /// writes exactly those four keys.
        /// </summary>
        private static MuConf createMinDevMode()
        {
            MuConf result = new MuConf();
            result.GraphicMode = true;
            result.ShowDebugWindow = true;
            result.CaptureCamera = false;
            result.AllowQuit = true;
            return result;
        }

        /// <summary>
        /// Keys are applied one at a time onto the current values, so keys absent from the file
        /// keep their defaults. If a key fails, the keys read before it stay applied and the rest
        /// are skipped, leaving the instance partly loaded.
        /// </summary>
        public void LoadFile(string configFilePath)
        {
            // CsvFile.LoadDic returns a dictionary, so each key can be present at most once when
            // the switch runs.
            Dictionary<string, string> dic = CsvFile.LoadDic<string, string>(configFilePath);
            
            foreach (KeyValuePair<string, string> p in dic)
            {
                try
                {
                    // Key names are matched case-sensitively and must equal the names SaveToFile
                    // writes.
                    switch (p.Key)
                    {
                        case "ShowDebugWindow":
                            _showDebugWindow = Convert.ToBoolean(p.Value);
                            break;
                        case "AllowQuit":
                            _allowQuit = Convert.ToBoolean(p.Value);
                            break;
                        case "GraphicMode":
                            _graphicMode = Convert.ToBoolean(p.Value);
                            break;
                        case "MultiRecord":
                            _multiRec = Convert.ToBoolean(p.Value);
                            break;
						case "CaptureCamera":
							_captureCamera = Convert.ToBoolean(p.Value);
							break;
						case "CaptureScreen":
							_captureScreen = Convert.ToBoolean(p.Value);
							break;
						case "PxTriggerIdleActive":
							_triggerIdleActive = Convert.ToBoolean(p.Value);
							break;
						case "PxTriggerRunActive":
							_triggerRunActive = Convert.ToBoolean(p.Value);
							break;
						case "PxTriggerPauseActive":
							_triggerPauseActive = Convert.ToBoolean(p.Value);
							break;
						case "PxTriggerEndActive":
							_triggerEndActive = Convert.ToBoolean(p.Value);
							break;
						case "PxTriggerQuitActive":
							_triggerQuitActive = Convert.ToBoolean(p.Value);
							break;
						case "VideoFilePath":
							_videofilepath = p.Value;
							break;
						case "TicksFilePath":
							_csvtickspath = p.Value;
							break;
						case "MarkerDefsPath":
							_csvdefpath = p.Value;
							break;
						// Parentheses and double quotes are stripped, then the text is split on
						// comma or semicolon. For example "(20;24)" becomes "20;24", then
						// ["20","24"], then Point(20, 24), while "20,24,1" has three parts and
						// throws.
						case "ScreenPixelPos":
							string pos = p.Value.Replace("(", "");
							pos = pos.Replace(")", "");
							pos = pos.Replace("\"", "");
							string[] coords = pos.Split(new char[] { ',', ';' });
							if (coords.Length == 2)
							{
								_pixelPos = new Point(Convert.ToInt32(coords[0]), Convert.ToInt32(coords[1]));
							}
							else
								throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
							break;
						// Every exception from ColorBGR.Parse becomes an ArgumentException naming
						// the key and value, without the original as its inner exception.
						case "PxTriggerIdleColor":
							try {
								_triggerIdleCol = ColorBGR.Parse(p.Value);
							}
							catch {
								throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
							}
							break;
						case "PxTriggerRunColor":
							try {
								_triggerRunCol = ColorBGR.Parse(p.Value);
							}
							catch {
								throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
							}
							break;
						case "PxTriggerPauseColor":
							try
							{
								_triggerPauseCol = ColorBGR.Parse(p.Value);
							}
							catch
							{
								throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
							}
							break;
						case "PxTriggerEndColor":
							try
							{
								_triggerEndCol = ColorBGR.Parse(p.Value);
							}
							catch
							{
								throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
							}
							break;
						case "PxTriggerQuitColor":
							try
							{
								_triggerQuitCol = ColorBGR.Parse(p.Value);
							}
							catch
							{
								throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
							}
							break;
						// An OverflowException from Convert.ToInt32 is not a FormatException, so
						// it passes out of the outer catch unwrapped.
						case "MultiRecNumber":
							_multiRecNum = Convert.ToInt32(p.Value);
							break;
						case "VideoDeviceNumber":
							_videoDeviceNum = Convert.ToInt32(p.Value);
							break;
						// Any unknown key, including one that differs only in case, stops the load
						// with an exception.
						default:
							throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value);
                    }//end switch
                }//end try 
				catch (FormatException fe) {
					// Boolean and integer parse errors are rethrown with the key and value in the
					// message and the FormatException kept as the inner exception.
					throw new ArgumentException("Invalid value in " + p.Key + ": " + p.Value, fe);
				}
            }//end foreach
        }//end method LoadFile

        /// <summary>
        /// In short format only the values that differ from a fresh lab default are written, so a
        /// default configuration saves as an empty dictionary. With shortFormat false every key is
        /// written. Keys are added in a fixed alphabetical order.
        /// </summary>
        public void SaveToFile(string configFilePath, bool shortFormat = true)
        {
            Dictionary<object, object> dic = new Dictionary<object, object>();
            // A new default instance each call, so nothing done to this instance can change the
            // baseline it is compared with.
            MuConf def = LabDefault;
            //if not short format, just saving everything, else comparing to lab def
            if (!shortFormat || AllowQuit != def.AllowQuit)
                dic.Add("AllowQuit", AllowQuit);
			if (!shortFormat || CaptureCamera != def.CaptureCamera)
                dic.Add("CaptureCamera", CaptureCamera);
			if (!shortFormat || CaptureScreen != def.CaptureScreen)
                dic.Add("CaptureScreen", CaptureScreen);
			if (!shortFormat || GraphicMode != def.GraphicMode)
                dic.Add("GraphicMode", GraphicMode);
			if (!shortFormat || MarkerDefsPath != def.MarkerDefsPath)
                dic.Add("MarkerDefsPath", MarkerDefsPath);
			if (!shortFormat || MultiRecNumber != def.MultiRecNumber)
                dic.Add("MultiRecNumber", MultiRecNumber);
			if (!shortFormat || MultiRecord != def.MultiRecord)
                dic.Add("MultiRecord", MultiRecord);
			if (!shortFormat || PxTriggerEndActive != def.PxTriggerEndActive)
                dic.Add("PxTriggerEndActive", PxTriggerEndActive);
			if (!shortFormat || PxTriggerEndColor != def.PxTriggerEndColor)
                dic.Add("PxTriggerEndColor", PxTriggerEndColor);
			if (!shortFormat || PxTriggerIdleActive != def.PxTriggerIdleActive)
                dic.Add("PxTriggerIdleActive", PxTriggerIdleActive);
			if (!shortFormat || PxTriggerIdleColor != def.PxTriggerIdleColor)
                dic.Add("PxTriggerIdleColor", PxTriggerIdleColor);
			if (!shortFormat || PxTriggerPauseActive != def.PxTriggerPauseActive)
                dic.Add("PxTriggerPauseActive", PxTriggerPauseActive);
			if (!shortFormat || PxTriggerPauseColor != def.PxTriggerPauseColor)
                dic.Add("PxTriggerPauseColor", PxTriggerPauseColor);
			if (!shortFormat || PxTriggerQuitActive != def.PxTriggerQuitActive)
                dic.Add("PxTriggerQuitActive", PxTriggerQuitActive);
			if (!shortFormat || PxTriggerQuitColor != def.PxTriggerQuitColor)
                dic.Add("PxTriggerQuitColor", PxTriggerQuitColor);
			if (!shortFormat || PxTriggerRunActive != def.PxTriggerRunActive)
                dic.Add("PxTriggerRunActive", PxTriggerRunActive);
			if (!shortFormat || PxTriggerRunColor != def.PxTriggerRunColor)
                dic.Add("PxTriggerRunColor", PxTriggerRunColor);
			// Written as "X,Y", one of the forms the ScreenPixelPos case in LoadFile splits back
			// into two integers.
			if (!shortFormat || ScreenPixelPos != def.ScreenPixelPos)
                dic.Add("ScreenPixelPos", ScreenPixelPos.X.ToString() + "," + ScreenPixelPos.Y.ToString());
			if (!shortFormat || ShowDebugWindow != def.ShowDebugWindow)
                dic.Add("ShowDebugWindow", ShowDebugWindow);
			// The raw path is both compared and written, so wildcards like %PC% are stored as they
			// are and not as the expanded host name.
			if (!shortFormat || TicksFilePathRaw != def.TicksFilePathRaw)
                dic.Add("TicksFilePath", TicksFilePathRaw);
			if (!shortFormat || VideoDeviceNumber != def.VideoDeviceNumber)
                dic.Add("VideoDeviceNumber", VideoDeviceNumber);
			if (!shortFormat || VideoFilePathRaw != def.VideoFilePathRaw)
                dic.Add("VideoFilePath", VideoFilePathRaw);
            
            // How each value is turned into text is left to CsvFile.SaveDic.
            CsvFile.SaveDic(dic, configFilePath);
        }

        public void ValidateOrException()
        {

        }

        /// <summary>
        /// With replaceNum false, %nn% is left in the result, which is what the RawNum properties
        /// return.
        /// </summary>
        private string replaceWcards(string source, bool replaceNum = true)
        {
            // The lower-case wildcard is replaced first, and String.Replace is case-sensitive, so
            // %pc% and %PC% never match each other.
            string result = source.Replace(WCARDHOSTNAMENOCASE, Environment.MachineName); //high priority
            result = result.Replace(WCARDHOSTNAME, Environment.MachineName.ToUpper());
            if (replaceNum)
                result = result.Replace(WCARDMULTIRECCOUNT, MultiRecNumber.ToString("D2"));
            return result;
        }
    }
}
