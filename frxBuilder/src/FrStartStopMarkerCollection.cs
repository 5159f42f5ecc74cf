/*
 * Keeps scored intervals in order and does not check their times or IDs. The Mu conversion looks
 * up each interval's definition in the Mu marker list and stores that definition's Guid, which is
 * the same Guid FromMuEventMarkerCollection copies, so intervals stay linked to marker
 * definitions. FuzzMarkerTimes coarsens times in place, and the XML methods write and read
 * ScoredStartStopMarkers.
 */
using System;
using System.Collections;
using System.Xml;

namespace CynoVik
{
    class FrStartStopMarkerCollection : CollectionBase
    {
        public void AddNew(long starttimeticks, long stoptimeticks, Guid markerid)
        {
            FrStartStopMarker marker = new FrStartStopMarker(starttimeticks, stoptimeticks, markerid);
            this.Add(marker);
        }

        public void Add(FrStartStopMarker marker)
        {
            this.List.Add(marker);
        }
        public void Remove(int index)
        {
            this.List.RemoveAt(index);
        }
        public FrStartStopMarker this[int index]
        {
            get { return ((FrStartStopMarker)this.List[index]); }
        }

        public static FrStartStopMarkerCollection FromMuStartStopMarkerCollection(MuStartStopMarkerCollection markerlist, MuEventMarkerCollection markerdefs)
        {
            markerdefs.ValidateOrException();
            FrStartStopMarkerCollection ret = new FrStartStopMarkerCollection();
            foreach (MuStartStopMarker ssm in markerlist)
            {
                // The Mu definition is found by the interval's MarkerColor, and only its UniqueID
                // is kept.
                ret.AddNew(ssm.StartTimeTicks, ssm.StopTimeTicks, markerdefs[ssm.MarkerColor].UniqueID);
            }
            return ret;
        }

        public static void FuzzMarkerTimes(ref FrStartStopMarkerCollection markerList, long ticks=10000)
        {
            foreach (FrStartStopMarker ssm in markerList)
            {
                // Integer division drops the remainder, truncating toward zero: with ticks 10000,
                // 1234567 becomes 1230000 and -15000 becomes -10000. A ticks value of 0 throws
                // DivideByZeroException.
                ssm.StartTimeTicks = ssm.StartTimeTicks / ticks * ticks;
                ssm.StopTimeTicks = ssm.StopTimeTicks / ticks * ticks;
            }
        }

        
        public XmlNode ToXml(XmlDocument xdoc)
        {
            XmlNode ret = xdoc.CreateElement("ScoredStartStopMarkers");
            foreach (FrStartStopMarker marker in this)
            {
                ret.AppendChild(marker.ToXml(xdoc));
            }
            return ret;
        }

        /// <summary>
        /// Reads back a ScoredStartStopMarkers element written by ToXml.
        /// </summary>
        public static FrStartStopMarkerCollection FromXml(XmlNode xcoll)
        {
            FrStartStopMarkerCollection ret = new FrStartStopMarkerCollection();
            foreach (XmlNode xn in xcoll.SelectNodes("StartStopMarker"))
            {
                ret.Add(FrStartStopMarker.FromXml(xn));
            }
            return ret;
        }
    }
}
