/*
 * Writes and reads simple text child elements. Each writer creates a named element, sets its text
 * and appends it to the parent, and each reader takes the first child with that name and parses it
 * in the matching writer's format.
 */
using System;
using System.Xml;

namespace CynoVik
{
    class FrxHelper
    {
        public static XmlNode xmlappendel(XmlDocument generator, XmlNode parent, string name, object innerXml)
        {
            XmlNode el = generator.CreateElement(name);
            el.InnerText = innerXml.ToString();
            parent.AppendChild(el);
            return el;
        }
        /// <summary>
        /// int values also come here, because long is their better implicit conversion; "D" gives
        /// plain digits with a leading minus for negatives.
        /// </summary>
        public static XmlNode xmlappendel(XmlDocument generator, XmlNode parent, string name, long innerXml)
        {
            XmlNode el = generator.CreateElement(name);
            el.InnerText = innerXml.ToString("D");
            parent.AppendChild(el);
            return el;
        }
        public static XmlNode xmlappendel(XmlDocument generator, XmlNode parent, string name, bool innerXml)
        {
            XmlNode el = generator.CreateElement(name);
            // Lowercase, because bool.ToString gives True or False, while XmlConvert.ToBoolean in
            // xmlbool accepts only the lowercase words or 1 and 0.
            el.InnerText = innerXml.ToString().ToLower();
            parent.AppendChild(el);
            return el;
        }
        public static XmlNode xmlappendel(XmlDocument generator, XmlNode parent, string name, double innerXml)
        {
            XmlNode el = generator.CreateElement(name);
            // A fixed culture keeps the decimal point the same on every machine, and xmldouble
            // parses with the same culture.
            el.InnerText = innerXml.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-GB"));
            parent.AppendChild(el);
            return el;
        }

        // Readers of the child elements that the overloads above write, each in the same format.
        public static string xmltext(XmlNode parent, string name)
        {
            // A missing child makes the indexer return null, and reading InnerText then throws
            // NullReferenceException.
            return parent[name].InnerText;
        }
        public static long xmllong(XmlNode parent, string name)
        {
            return long.Parse(xmltext(parent, name), System.Globalization.CultureInfo.InvariantCulture);
        }
        public static int xmlint(XmlNode parent, string name)
        {
            return (int)xmllong(parent, name);
        }
        public static bool xmlbool(XmlNode parent, string name)
        {
            return XmlConvert.ToBoolean(xmltext(parent, name));
        }
        public static double xmldouble(XmlNode parent, string name)
        {
            return double.Parse(xmltext(parent, name), System.Globalization.CultureInfo.GetCultureInfo("en-GB"));
        }
    }
}
