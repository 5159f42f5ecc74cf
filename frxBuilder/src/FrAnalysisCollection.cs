using System;
using System.Collections;
using System.Xml;

namespace CynoVik
{
    /// <summary>
    /// Typed list of analyses. ToXml writes them in list order inside one Analyses element.
    /// </summary>
    class FrAnalysisCollection : CollectionBase
    {
        public FrAnalysis AddNew(int participantID)
        {
            // IDs are 1-based, one above the highest ID in the list, so an ID freed by a removal
            // is not given again. The first analysis gets 1, the third gets 3.
            int highestID = 0;
            foreach (FrAnalysis a in this)
                highestID = Math.Max(highestID, a.UniqueID);
            FrAnalysis analysis = new FrAnalysis(highestID+1,participantID);

            this.Add(analysis);

            return analysis;
        }

        public void Add(FrAnalysis analysis)
        {
            this.List.Add(analysis);
        }
        public void Remove(int index)
        {
            this.List.RemoveAt(index);
        }
        public FrAnalysis this[int index]
        {
            get { return ((FrAnalysis)this.List[index]); }
        }

        
        public XmlNode ToXml(XmlDocument xdoc)
        {
            XmlNode ret = xdoc.CreateElement("Analyses");
            foreach (FrAnalysis analysis in this)
            {
                ret.AppendChild(analysis.ToXml(xdoc));
            }
            return ret;
        }

        /// <summary>
        /// Reads back an Analyses element written by ToXml.
        /// </summary>
        public static FrAnalysisCollection FromXml(XmlNode xcoll)
        {
            FrAnalysisCollection ret = new FrAnalysisCollection();
            foreach (XmlNode xn in xcoll.SelectNodes("Analysis"))
            {
                ret.Add(FrAnalysis.FromXml(xn));
            }
            return ret;
        }
    }
}
