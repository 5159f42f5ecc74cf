/*
 * Holds one participant's details and analyses, and writes them as a Participant element with a
 * nested ParticipantInformation block, an Analyses list, a Selected flag and a UID. New analyses
 * are numbered by FrAnalysisCollection and carry this participant's UniqueID. FromXml builds the
 * object through the private constructor and reads back each field, while UID is always the count
 * of analyses.
 */
using System.Xml;

namespace CynoVik
{
    class FrParticipant
    {
        public int UniqueID;
        public string ParticipantName;
        public string ParticipantGender = "Unknown";// Unknown|male|female
        public bool AutomaticGender = true;
        public int ParticipantAge = -1;
        public bool AutomaticAge = true;

        public FrAnalysisCollection Analyses = new FrAnalysisCollection();
        public bool Selected = true;

        /// <summary>
        /// Private, so within this class only FromXml uses it, and FromXml then sets every field
        /// itself.
        /// </summary>
        private FrParticipant() { }
        public FrParticipant(int uniqueID, string pName)
        {
            this.UniqueID = uniqueID;
            this.ParticipantName = pName;
        }

        /// <summary>
        /// Not stored: a participant with three analyses reports 3, and removing one drops it to 2.
        /// </summary>
        public int UID { get { return Analyses.Count; } }

        public FrAnalysis AddNewAnalysis(string videofile="")
        {
            FrAnalysis newanalysis = this.Analyses.AddNew(this.UniqueID);
            // Only the empty string skips this; any other value, null included, becomes the sole
            // source file name.
            if (videofile != "") newanalysis.SourceFileNames = new string[] { videofile };
            return newanalysis;
        }

        
        public XmlNode ToXml(XmlDocument xdoc)
        {
            XmlNode ret = xdoc.CreateElement("Participant");
            // Written as a bare number, the same form FrAnalysis uses for ParticipantID.
            FrxHelper.xmlappendel(xdoc, ret, "UniqueID", UniqueID);
            XmlNode iinf = xdoc.CreateElement("ParticipantInformation");
            FrxHelper.xmlappendel(xdoc, iinf, "ParticipantName", ParticipantName);
            FrxHelper.xmlappendel(xdoc, iinf, "ParticipantGender", ParticipantGender);
            FrxHelper.xmlappendel(xdoc, iinf, "AutomaticGender", AutomaticGender);
            FrxHelper.xmlappendel(xdoc, iinf, "ParticipantAge", ParticipantAge);
            FrxHelper.xmlappendel(xdoc, iinf, "AutomaticAge", AutomaticAge);
            ret.AppendChild(iinf);
            ret.AppendChild(this.Analyses.ToXml(xdoc));
            FrxHelper.xmlappendel(xdoc, ret, "Selected", Selected);
            FrxHelper.xmlappendel(xdoc, ret, "UID", UID);
            return ret;
        }

        /// <summary>
        /// Reads back a Participant element written by ToXml. UID is not read: it follows the
        /// analyses.
        /// </summary>
        public static FrParticipant FromXml(XmlNode xn)
        {
            FrParticipant p = new FrParticipant();
            p.UniqueID = FrxHelper.xmlint(xn, "UniqueID");
            XmlNode iinf = xn["ParticipantInformation"];
            p.ParticipantName = FrxHelper.xmltext(iinf, "ParticipantName");
            p.ParticipantGender = FrxHelper.xmltext(iinf, "ParticipantGender");
            // The flags were written in lowercase by the bool writer, which is the form
            // XmlConvert.ToBoolean reads.
            p.AutomaticGender = FrxHelper.xmlbool(iinf, "AutomaticGender");
            p.ParticipantAge = FrxHelper.xmlint(iinf, "ParticipantAge");
            p.AutomaticAge = FrxHelper.xmlbool(iinf, "AutomaticAge");
            // The Analyses element is required, because a missing one gives null here and
            // FrAnalysisCollection.FromXml fails when it calls SelectNodes on it.
            p.Analyses = FrAnalysisCollection.FromXml(xn["Analyses"]);
            p.Selected = FrxHelper.xmlbool(xn, "Selected");
            return p;
        }
    }
}
