/*
 * Holds one analysis as public fields (IDs, result summary, scored markers, source description and
 * settings) and converts it to and from an Analysis XML element. ToXml builds each child through
 * the FrxHelper.xmlappendel overload picked by the field's type, which fixes the text format.
 * FromXml reads each child back with the matching FrxHelper reader. It looks children up by name,
 * so their order does not matter when reading. Every element it reads must be present, because a
 * null lookup makes the next read throw NullReferenceException.
 */
using System.Xml;

namespace CynoVik
{
    /// <summary>
    /// One analysis of a recorded source. ToXml writes results, markers, source data and settings
    /// in this fixed order.
    /// </summary>
    class FrAnalysis
    {
        /// <summary>
        /// FrAnalysisCollection.AddNew sets this, and together with ParticipantID it forms
        /// StorableResultsPartID.
        /// </summary>
        public int UniqueID;
        public int ParticipantID;

        /// <summary>
        /// Written verbatim as text; no date parsing or formatting happens here.
        /// </summary>
        public string SessionStartTime="0001-01-01T00:00:00";
        public bool HasFixedSessionStartTime = false;
        /// <summary>
        /// A fresh analysis keeps -1 until it is set, and ToXml then writes "-1".
        /// </summary>
        public double FrameRate = -1;
        public int ActualNumberOfResults;
        public double AverageGenderClassification;
        public double AverageAgeClassification;
        public int NumberOfValidResults;
        public bool ContainsFacialStateData = false;
        public bool ContainsActionUnitData = false;
        public bool ContainsGlobalGazeData = false;

        /// <summary>
        /// Starts as an empty collection, so ToXml writes an empty ScoredStartStopMarkers element
        /// when nothing was added. FromXml replaces the whole collection.
        /// </summary>
        public FrStartStopMarkerCollection ScoredEventMarkers = new FrStartStopMarkerCollection();

        public string SourceType = "Video";
        /// <summary>
        /// Null by default, so no SourceFilenames element is written until this is set.
        /// </summary>
        public string[] SourceFileNames;
        public int SourceNrOfFrames;
        public double SourceFrameRate;
        public int SourceSizeWidth;
        public int SourceSizeHeight;
        public string SourceCameraType = "Camera";//NotAvailable|Webcam|Camera
        public bool SourceRecordVideo;
        public string SourceStreamType = "JPEGStream";//JPEGStream|RawColorStream|RawNir1Stream|RawNir2Stream|RawDepthStream
        public bool SourceStreamIsSecured;

        public int SettingsTopBorder;// 0|2000
        public int SettingsBottomBorder;
        public int SettingsLeftBorder;
        public int SettingsRightBorder;
        public double SettingsEmotionSmoothFactor = 0.05;// 0.0|1.0
        public double SettingsCharacteristicsSmoothFactor = 0.8;// 0.0|1.0
        public int SettingsMaxImageResolutionWidth = 1024;
        public int SettingsMaxImageResolutionHeight = 1024;
        public string SettingsModelName = "General";//General|SpontaneousSmiles
        public bool SettingsSmoothenClassifications = true;
        public string SettingsVideoSampleRate = "Every_Frame";//Every_Frame|Every_Second_Frame|Every_Third_Frame|Every_Fourth_Frame|Fifth_Frame
        public string SettingsImageRotation = "None";//None|Ccw90|Cw90|Rot180
        public bool SettingsLiveCalibration;
        public string SettingsCalibrationID = "None";

        /// <summary>
        /// Only FromXml uses this. It then assigns every field, except that SourceFileNames stays
        /// null when the element is absent.
        /// </summary>
        private FrAnalysis() { }
        /// <summary>
        /// Only the two IDs are set. Every other field keeps its initializer, so a new analysis
        /// serializes with those defaults.
        /// </summary>
        public FrAnalysis(int uniqueID, int participantID)
        {
            this.UniqueID = uniqueID;
            this.ParticipantID = participantID;
        }

        /// <summary>
        /// Name of the results part for this analysis. Participant 2, analysis 3 gives "P2A3.xml".
        /// </summary>
        public string StorableResultsPartID
        {
            get
            {
                // The IDs are joined without padding, so participant 12, analysis 3 gives
                // "P12A3.xml". The name is rebuilt on each read, so changing either ID changes the
                // PartID written.
                return "P" + this.ParticipantID + "A" + this.UniqueID + ".xml";
            }
        }
        public XmlNode ToXml(XmlDocument xdoc)
        {
            // CreateElement makes a node owned by xdoc but not yet in its tree. The caller appends
            // the returned element.
            XmlNode ret = xdoc.CreateElement("Analysis");

            // Both IDs are written as bare numbers, the form the results part names use.
            FrxHelper.xmlappendel(xdoc, ret, "UniqueID", UniqueID);
            FrxHelper.xmlappendel(xdoc, ret, "ParticipantID", ParticipantID);

            // Children are written as SessionStartTime, HasFixedSessionStartTime, StorableResults,
            // then the frame rate, counts, averages and flags.
            XmlNode ares = xdoc.CreateElement("AnalysisResults");
            FrxHelper.xmlappendel(xdoc, ares, "SessionStartTime", SessionStartTime);
            FrxHelper.xmlappendel(xdoc, ares, "HasFixedSessionStartTime", HasFixedSessionStartTime);
            // StorableResults only carries the PartID that names the results part; the results
            // themselves are not written here.
            XmlNode stOldStyleRes = xdoc.CreateElement("StorableResults");
            // The name is a string, so it goes through the object overload and is written
            // unchanged.
            FrxHelper.xmlappendel(xdoc, stOldStyleRes, "PartID", StorableResultsPartID);
            ares.AppendChild(stOldStyleRes);
            // Doubles use the en-GB overload, so -1 is written as "-1" and 0.05 as "0.05" on any
            // machine culture.
            FrxHelper.xmlappendel(xdoc, ares, "FrameRate", FrameRate);
            FrxHelper.xmlappendel(xdoc, ares, "ActualNumberOfResults", ActualNumberOfResults);
            FrxHelper.xmlappendel(xdoc, ares, "AverageGenderClassification", AverageGenderClassification);
            FrxHelper.xmlappendel(xdoc, ares, "AverageAgeClassification", AverageAgeClassification);
            FrxHelper.xmlappendel(xdoc, ares, "NumberOfValidResults", NumberOfValidResults);
            FrxHelper.xmlappendel(xdoc, ares, "ContainsFacialStateData", ContainsFacialStateData);
            FrxHelper.xmlappendel(xdoc, ares, "ContainsActionUnitData", ContainsActionUnitData);
            FrxHelper.xmlappendel(xdoc, ares, "ContainsGlobalGazeData", ContainsGlobalGazeData);
            ret.AppendChild(ares);

            // The collection emits its own ScoredStartStopMarkers element. The nesting is
            // ScoredEventMarkers/ScoredStartStopMarkers/StartStopMarker.
            XmlNode sem = xdoc.CreateElement("ScoredEventMarkers");
            // The collection builds its own element, which becomes the only child of
            // ScoredEventMarkers. FromXml reads it back through the same two-level path.
            sem.AppendChild(this.ScoredEventMarkers.ToXml(xdoc));
            ret.AppendChild(sem);

            // ScoredStimuli is always written with an empty ScoredStartStopMarkers child.
            XmlNode sss = xdoc.CreateElement("ScoredStimuli");
            XmlNode ssssm = xdoc.CreateElement("ScoredStartStopMarkers");
            sss.AppendChild(ssssm);
            ret.AppendChild(sss);

            // ImageSourceData holds SourceType, the optional SourceFilenames, frame count, frame
            // rate, FrameSize, camera, recording and stream fields.
            XmlNode iis = xdoc.CreateElement("ImageSourceData");
            FrxHelper.xmlappendel(xdoc, iis, "SourceType", SourceType);
            // A null array drops the element entirely. An empty array writes an empty
            // SourceFilenames element.
            if (this.SourceFileNames != null)
            {
                XmlNode srcfn = xdoc.CreateElement("SourceFilenames");
                foreach (string sourcefile in this.SourceFileNames)
                {
                    // Each path becomes a <string> element, in array order.
                    FrxHelper.xmlappendel(xdoc, srcfn, "string", sourcefile);
                }
                iis.AppendChild(srcfn);
            }
            // Int values bind to the long overload and are written as plain digits.
            FrxHelper.xmlappendel(xdoc, iis, "NrOfFrames", SourceNrOfFrames);
            FrxHelper.xmlappendel(xdoc, iis, "FrameRate", SourceFrameRate);
            // Width and Height sit inside FrameSize rather than directly under ImageSourceData.
            // FromXml reads them from there.
            XmlNode frs = xdoc.CreateElement("FrameSize");
            FrxHelper.xmlappendel(xdoc, frs, "Width", SourceSizeWidth);
            FrxHelper.xmlappendel(xdoc, frs, "Height", SourceSizeHeight);
            iis.AppendChild(frs);
            FrxHelper.xmlappendel(xdoc, iis, "CameraType", SourceCameraType);
            // Bools are written as lowercase "true"/"false", which XmlConvert.ToBoolean in FromXml
            // accepts.
            FrxHelper.xmlappendel(xdoc, iis, "RecordVideo", SourceRecordVideo);
            FrxHelper.xmlappendel(xdoc, iis, "StreamType", SourceStreamType);
            FrxHelper.xmlappendel(xdoc, iis, "StreamIsSecured", SourceStreamIsSecured);
            ret.AppendChild(iis);

            XmlNode ass = xdoc.CreateElement("AnalysisSettings");
            FrxHelper.xmlappendel(xdoc, ass, "TopBorder", SettingsTopBorder);
            FrxHelper.xmlappendel(xdoc, ass, "BottomBorder", SettingsBottomBorder);
            FrxHelper.xmlappendel(xdoc, ass, "LeftBorder", SettingsLeftBorder);
            FrxHelper.xmlappendel(xdoc, ass, "RightBorder", SettingsRightBorder);
            FrxHelper.xmlappendel(xdoc, ass, "EmotionSmoothFactor", SettingsEmotionSmoothFactor);
            FrxHelper.xmlappendel(xdoc, ass, "CharacteristicsSmoothFactor", SettingsCharacteristicsSmoothFactor);
            // This has the same nested Width/Height shape as FrameSize.
            XmlNode mir = xdoc.CreateElement("MaxImageResolution");
            FrxHelper.xmlappendel(xdoc, mir, "Width", SettingsMaxImageResolutionWidth);
            FrxHelper.xmlappendel(xdoc, mir, "Height", SettingsMaxImageResolutionHeight);
            ass.AppendChild(mir);
            // String settings are written as stored. They are not checked against the values
            // listed beside the fields.
            FrxHelper.xmlappendel(xdoc, ass, "ModelName", SettingsModelName);
            FrxHelper.xmlappendel(xdoc, ass, "SmoothenClassifications", SettingsSmoothenClassifications);
            FrxHelper.xmlappendel(xdoc, ass, "VideoSampleRate", SettingsVideoSampleRate);
            FrxHelper.xmlappendel(xdoc, ass, "ImageRotation", SettingsImageRotation);
            FrxHelper.xmlappendel(xdoc, ass, "LiveCalibration", SettingsLiveCalibration);
            FrxHelper.xmlappendel(xdoc, ass, "CalibrationID", SettingsCalibrationID);
            ret.AppendChild(ass);

            // The element holds all five sections. It is still detached from the document tree.
            return ret;
        }

        /// <summary>
        /// Reads back an Analysis element written by ToXml. The results PartID is not read: it
        /// follows the IDs.
        /// </summary>
        public static FrAnalysis FromXml(XmlNode xn)
        {
            FrAnalysis a = new FrAnalysis();
            // xmlint parses the text as a long with the invariant culture, then narrows it to int.
            a.UniqueID = FrxHelper.xmlint(xn, "UniqueID");
            a.ParticipantID = FrxHelper.xmlint(xn, "ParticipantID");

            // The indexer returns the first child element with this name, or null when none
            // exists.
            XmlNode ares = xn["AnalysisResults"];
            a.SessionStartTime = FrxHelper.xmltext(ares, "SessionStartTime");
            a.HasFixedSessionStartTime = FrxHelper.xmlbool(ares, "HasFixedSessionStartTime");
            // Doubles are parsed with en-GB, the same culture the writer uses, so "0.05" reads
            // back as 0.05 on any machine.
            a.FrameRate = FrxHelper.xmldouble(ares, "FrameRate");
            a.ActualNumberOfResults = FrxHelper.xmlint(ares, "ActualNumberOfResults");
            a.AverageGenderClassification = FrxHelper.xmldouble(ares, "AverageGenderClassification");
            a.AverageAgeClassification = FrxHelper.xmldouble(ares, "AverageAgeClassification");
            a.NumberOfValidResults = FrxHelper.xmlint(ares, "NumberOfValidResults");
            a.ContainsFacialStateData = FrxHelper.xmlbool(ares, "ContainsFacialStateData");
            a.ContainsActionUnitData = FrxHelper.xmlbool(ares, "ContainsActionUnitData");
            a.ContainsGlobalGazeData = FrxHelper.xmlbool(ares, "ContainsGlobalGazeData");

            // Both indexers must find their element. ScoredStimuli is written by ToXml but not
            // read here.
            a.ScoredEventMarkers = FrStartStopMarkerCollection.FromXml(xn["ScoredEventMarkers"]["ScoredStartStopMarkers"]);

            XmlNode iis = xn["ImageSourceData"];
            a.SourceType = FrxHelper.xmltext(iis, "SourceType");
            // A missing SourceFilenames element stands for a null array, as ToXml writes it.
            if (iis["SourceFilenames"] != null)
            {
                // SelectNodes returns the direct string children in document order, so the array
                // keeps the order it was written in. An empty SourceFilenames element gives a
                // zero-length array, not null.
                XmlNodeList srcfn = iis["SourceFilenames"].SelectNodes("string");
                a.SourceFileNames = new string[srcfn.Count];
                for (int i = 0; i < srcfn.Count; i++)
                    a.SourceFileNames[i] = srcfn[i].InnerText;
            }
            a.SourceNrOfFrames = FrxHelper.xmlint(iis, "NrOfFrames");
            a.SourceFrameRate = FrxHelper.xmldouble(iis, "FrameRate");
            // FrameSize is looked up once for each dimension.
            a.SourceSizeWidth = FrxHelper.xmlint(iis["FrameSize"], "Width");
            a.SourceSizeHeight = FrxHelper.xmlint(iis["FrameSize"], "Height");
            a.SourceCameraType = FrxHelper.xmltext(iis, "CameraType");
            a.SourceRecordVideo = FrxHelper.xmlbool(iis, "RecordVideo");
            a.SourceStreamType = FrxHelper.xmltext(iis, "StreamType");
            a.SourceStreamIsSecured = FrxHelper.xmlbool(iis, "StreamIsSecured");

            XmlNode ass = xn["AnalysisSettings"];
            a.SettingsTopBorder = FrxHelper.xmlint(ass, "TopBorder");
            a.SettingsBottomBorder = FrxHelper.xmlint(ass, "BottomBorder");
            a.SettingsLeftBorder = FrxHelper.xmlint(ass, "LeftBorder");
            a.SettingsRightBorder = FrxHelper.xmlint(ass, "RightBorder");
            a.SettingsEmotionSmoothFactor = FrxHelper.xmldouble(ass, "EmotionSmoothFactor");
            a.SettingsCharacteristicsSmoothFactor = FrxHelper.xmldouble(ass, "CharacteristicsSmoothFactor");
            a.SettingsMaxImageResolutionWidth = FrxHelper.xmlint(ass["MaxImageResolution"], "Width");
            a.SettingsMaxImageResolutionHeight = FrxHelper.xmlint(ass["MaxImageResolution"], "Height");
            // String settings come back exactly as stored.
            a.SettingsModelName = FrxHelper.xmltext(ass, "ModelName");
            a.SettingsSmoothenClassifications = FrxHelper.xmlbool(ass, "SmoothenClassifications");
            a.SettingsVideoSampleRate = FrxHelper.xmltext(ass, "VideoSampleRate");
            a.SettingsImageRotation = FrxHelper.xmltext(ass, "ImageRotation");
            a.SettingsLiveCalibration = FrxHelper.xmlbool(ass, "LiveCalibration");
            a.SettingsCalibrationID = FrxHelper.xmltext(ass, "CalibrationID");
            // SourceFileNames is null here only when the element was missing.
            return a;
        }
    }
}
