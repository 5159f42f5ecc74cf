/*
 * Holds one event marker definition, a fixed Guid plus an editable name, trigger key and color
 * integer, and turns it into an EventMarker XML element and back through the FrxHelper writers and
 * readers.
 */
using System;
using System.Xml;

namespace CynoVik
{
    class FrEventMarker
    {
        public readonly Guid UniqueID;
        public string UniqueName;
        public int TriggerKey;
        public int ColorInt;

        public FrEventMarker(Guid uID, string uName, int colorInt=0, int triggerKey=0)
        {
            this.UniqueID = uID;
            this.UniqueName = uName;
            this.ColorInt = colorInt;
            this.TriggerKey = triggerKey;
        }

        public XmlNode ToXml(XmlDocument xdoc)
        {
            XmlNode ret = xdoc.CreateElement("EventMarker");
            // The Guid is written in its default hyphenated form, which the Guid string
            // constructor in FromXml parses back.
            FrxHelper.xmlappendel(xdoc, ret, "UniqueID", this.UniqueID.ToString());
            FrxHelper.xmlappendel(xdoc, ret, "UniqueName", this.UniqueName);
            FrxHelper.xmlappendel(xdoc, ret, "TriggerKey", this.TriggerKey);
            FrxHelper.xmlappendel(xdoc, ret, "ColorInt", this.ColorInt);
            return ret;
        }

        /// <summary>
        /// Reads back an EventMarker element written by ToXml.
        /// </summary>
        public static FrEventMarker FromXml(XmlNode xn)
        {
            // Children are read by name, so the order ToXml writes them in does not matter; color
            // comes before trigger key here to match the constructor.
            return new FrEventMarker(new Guid(FrxHelper.xmltext(xn, "UniqueID")), FrxHelper.xmltext(xn, "UniqueName"),
                FrxHelper.xmlint(xn, "ColorInt"), FrxHelper.xmlint(xn, "TriggerKey"));
        }
    }
}
