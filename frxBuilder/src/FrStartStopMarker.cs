/*
 * Stores one scored interval as start and stop tick counts plus the Guid of the event marker
 * definition it belongs to, and converts it to and from a StartStopMarker XML element.
 */
using System;
using System.Xml;

namespace CynoVik
{
    class FrStartStopMarker
    {
        public long StartTimeTicks;
        public long StopTimeTicks;
        public Guid MarkerID = Guid.Empty;

        public FrStartStopMarker(long starttimeticks, long stoptimeticks, Guid markerid)
        {
            this.StartTimeTicks = starttimeticks;
            this.StopTimeTicks = stoptimeticks;
            this.MarkerID = markerid;
        }

        public XmlNode ToXml(XmlDocument xdoc)
        {
            XmlNode ret = xdoc.CreateElement("StartStopMarker");
            // Ticks go through the long writer as plain digits, which xmllong parses with the
            // invariant culture.
            FrxHelper.xmlappendel(xdoc, ret, "StartTimeTicks", this.StartTimeTicks);
            FrxHelper.xmlappendel(xdoc, ret, "StopTimeTicks", this.StopTimeTicks);
            FrxHelper.xmlappendel(xdoc, ret, "MarkerID", this.MarkerID.ToString());
            return ret;
        }

        /// <summary>
        /// Reads back a StartStopMarker element written by ToXml.
        /// </summary>
        public static FrStartStopMarker FromXml(XmlNode xn)
        {
            // The MarkerID text must be a Guid string, or the Guid constructor throws.
            return new FrStartStopMarker(FrxHelper.xmllong(xn, "StartTimeTicks"), FrxHelper.xmllong(xn, "StopTimeTicks"),
                new Guid(FrxHelper.xmltext(xn, "MarkerID")));
        }
    }
}
