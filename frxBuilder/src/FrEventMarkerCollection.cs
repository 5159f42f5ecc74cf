/*
 * Keeps a list of event marker definitions and gives each one a trigger key. AddNew, the Mu
 * conversion and FromXml all go through Add, which rejects a repeated Guid and fills a zero
 * trigger key with one above the highest in the list. Lookups by name or Guid scan the list in
 * order.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;

namespace CynoVik
{
    class FrEventMarkerCollection : CollectionBase
    {
        public FrEventMarker AddNew(string UniqueName)
        {
            Random r = new Random();
            // The color is a random non-negative int, and the zero trigger key makes Add assign
            // one above the highest key.
            FrEventMarker marker = new FrEventMarker(Guid.NewGuid(), UniqueName, r.Next(), 0);

            this.Add(marker);

            return marker;
        }

        public void Add(FrEventMarker marker)
        {
            // A linear lookup through the Guid indexer; any match means the ID is taken and the
            // marker is not added.
            if (this[marker.UniqueID] != null)
            {
                throw new System.Data.DuplicateNameException("Marker with same ID already in list.");
            }

            // Zero means unset, while a nonzero key is kept as given, without comparing it with
            // the keys already listed.
            if (marker.TriggerKey == 0)
            {
                marker.TriggerKey = this.NextTriggerKey();
            }

            this.List.Add(marker);
        }
        public void Remove(int index)
        {
            this.List.RemoveAt(index);
        }

        private int HighestTriggerKey
        {
            get
            {
                int ret = 0;
                foreach (FrEventMarker emdef in this)
                {
                    ret = Math.Max(ret, emdef.TriggerKey);
                }
                return ret;
            }
        }

        private int NextTriggerKey()
        {//48=0 (zero) ASCII definitions exist for numbers 0 through 9
            int currenthigh = this.HighestTriggerKey;
            // An empty list, or one whose keys are all zero, starts at 48; otherwise the next key
            // is one above the highest, so keys 48 and 49 give 50.
            if (currenthigh == 0) return 48;
            else return currenthigh + 1;
        }

        public FrEventMarker this[int index]
        {
            get { return ((FrEventMarker)this.List[index]); }
        }
        /// <summary>
        /// Returns the first marker with that exact name, or null when none matches; Add does not
        /// keep names unique.
        /// </summary>
        public FrEventMarker this[string UniqueName]
        {
            get
            {
                FrEventMarker ret = null;
                for (int i = 0; i < this.List.Count; i++)
                {
                    if (((FrEventMarker)this.List[i]).UniqueName == UniqueName)
                    {
                        ret = (FrEventMarker)this.List[i];
                        break;
                    }
                }
                return ret;
            }
        }
        public FrEventMarker this[Guid uniqueID]
        {
            get
            {
                FrEventMarker ret = null;
                for (int i = 0; i < this.List.Count; i++)
                {
                    if (((FrEventMarker)this.List[i]).UniqueID == uniqueID)
                    {
                        ret = (FrEventMarker)this.List[i];
                        break;
                    }
                }
                return ret;
            }
        }

        public static FrEventMarkerCollection FromMuEventMarkerCollection(MuEventMarkerCollection markerdefs)
        {
            // ValidateOrException runs before anything is copied, and each definition keeps its
            // Guid and trigger key, with DisplayColor.BGR as its color.
            markerdefs.ValidateOrException();
            FrEventMarkerCollection ret = new FrEventMarkerCollection();
            foreach (MuEventMarker a in markerdefs)
            {
                FrEventMarker newmarker = new FrEventMarker(a.UniqueID, a.UniqueName, a.DisplayColor.BGR, a.TriggerKey);
                ret.Add(newmarker);
            }
            return ret;
        }

        
        public XmlNode ToXml(XmlDocument xdoc)
        {
            XmlNode ret = xdoc.CreateElement("EventMarkers");
            foreach (FrEventMarker marker in this)
            {
                ret.AppendChild(marker.ToXml(xdoc));
            }
            return ret;
        }

        /// <summary>
        /// Reads back an EventMarkers element written by ToXml.
        /// </summary>
        public static FrEventMarkerCollection FromXml(XmlNode xcoll)
        {
            FrEventMarkerCollection ret = new FrEventMarkerCollection();
            // Markers are added in document order through Add, so a repeated Guid throws and a
            // zero key is assigned from the markers loaded before it.
            foreach (XmlNode xn in xcoll.SelectNodes("EventMarker"))
            {
                ret.Add(FrEventMarker.FromXml(xn));
            }
            return ret;
        }
    }
}
