/*
 * Holds a color as three bytes and converts it to and from three other forms:
 * System.Drawing.Color, a packed 24-bit integer with blue in the high byte, and text. ToString and
 * ToStringShort write text forms that Parse reads back, and ColorBGRConverter passes text typed
 * into a property grid to Parse. Equals compares the packed integer, so alpha never takes part.
 */
using System;
using System.ComponentModel; // for the grid's text conversion
using System.Drawing; // for converting Colors
using System.Globalization;

namespace CynoVik
{
    [Serializable]
    [TypeConverter(typeof(ColorBGRConverter))]
    public struct ColorBGR
    {
        #region members private
        /// <summary>
        /// These three bytes are all the state; the default value is 0,0,0, which Color.Empty and
        /// Color.Black also convert to.
        /// </summary>
        byte _r;
        byte _g;
        byte _b;
        #endregion
        #region members public member mirroring functions
        public byte R { get { return _r; } set { _r = value; } }
        public byte G { get { return _g; } set { _g = value; } }
        public byte B { get { return _b; } set { _b = value; } }

        /// <summary>
        /// Layout is 0xBBGGRR: R=1, G=2, B=3 gives 3&lt;&lt;16 | 2&lt;&lt;8 | 1 = 197121, and the
        /// setter takes successive low bytes back out, dropping any bits above bit 23.
        /// </summary>
        public int BGR
        {
            get { return (_b << 16) | (_g << 8) | _r; }
            set
            {
                _r = (byte)value;
                _g = (byte)(value >> 8);
                _b = (byte)(value >> 16);
            }
        }
        #endregion
        #region operators
        /// <summary>
        /// A System.Drawing.Color goes through the implicit conversion below and so loses its
        /// alpha; null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj != null)
            {
                if(obj.GetType() == typeof(ColorBGR))
                    return this.BGR == ((ColorBGR)obj).BGR;
                if(obj.GetType() == typeof(System.Drawing.Color))
                    return this.BGR == ((ColorBGR)(System.Drawing.Color)obj).BGR;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public static bool operator==(ColorBGR c1, ColorBGR c2)
        {
            if (Object.ReferenceEquals(c1, c2)) {
                return true;
            }
            if (((object)c1 == null) || ((object)c2 == null)) {
                return false;
            }
            return c1.Equals(c2);
        }
        public static bool operator!=(ColorBGR c1, ColorBGR c2)
        {
            return !(c1 == c2);
        }
        #endregion
        #region static conversion methods
        /// <summary>
        /// FromArgb with three arguments always gives alpha 255.
        /// </summary>
        public static implicit operator System.Drawing.Color(ColorBGR cbgr)
        {
            return Color.FromArgb(cbgr._r, cbgr._g, cbgr._b);
        }
        public static implicit operator ColorBGR(System.Drawing.Color col)
        {
            return ColorBGR.From(col.R, col.G, col.B);
        }
        /// <summary>
        /// Uses the same layout as BGR but has no range check: only the low 24 bits count, so any
        /// int gives a color.
        /// </summary>
        public static ColorBGR From(int bgr)
        {
            ColorBGR ret = new ColorBGR();
            ret.R = (byte)bgr;
            ret.G = (byte)(bgr >> 8);
            ret.B = (byte)(bgr >> 16);
            return ret;
        }
        /// <summary>
        /// Each channel must lie in 0..255, else ArgumentOutOfRangeException is thrown.
        /// </summary>
        public static ColorBGR From(int r, int g, int b)
        {
            ColorBGR ret = new ColorBGR();
            if (r < 0 || r > 255)
                throw new ArgumentOutOfRangeException("Color Red value");
            if (g < 0 || g > 255) 
                throw new ArgumentOutOfRangeException("Color Green value");
            if (b < 0 || b > 255) 
                throw new ArgumentOutOfRangeException("Color Blue value");
            ret.R = (byte)r;
            ret.G = (byte)g;
            ret.B = (byte)b;
            return ret;
        }
        #endregion
        #region parsing, toString etc
        public override String ToString()
        {
            return _r + "," + _g + "," + _b;
        }
        /// <summary>
        /// A grey such as 128,128,128 shrinks to 128, which Parse reads back as the same grey.
        /// </summary>
        public String ToStringShort()
        {
            if (_r == _g && _g == _b)
                return _r.ToString();
            else
                return this.ToString();
        }
        /// <summary>
        /// Accepts i: in any case followed by a packed integer (i:197121 gives R=1, G=2, B=3), one
        /// number for a grey, or three numbers split on comma or semicolon. Any other part count
        /// throws FormatException, and int.Parse errors pass out unchanged.
        /// </summary>
        public static ColorBGR Parse(String s)
        {
            if (s == null) throw new ArgumentNullException();
            // incase file load routine did not replace/escape "
            s = s.Replace("\"", "");
            if(s.ToLower().StartsWith("i:"))
            {
                if(s.Length > 2)
                {
                    s = s.Substring(2);
                    return From(int.Parse(s));
                }
                else
                    throw new FormatException("24bit BGR format: no color specified.");
            }
            String[] ss = s.Split(new[] { ',', ';' });
            if (ss.Length == 1)
            {
                int r = int.Parse(ss[0]);
                return From(r, r, r);
            }
            else if (ss.Length == 3)
            {
                int r = int.Parse(ss[0]);
                int g = int.Parse(ss[1]);
                int b = int.Parse(ss[2]);
                return From(r, g, b);
            }
            throw new FormatException("Invalid format for color.");
        }
        #endregion
    }

    /// <summary>
    /// Turns text typed into a grid cell into a ColorBGR through Parse, as the marker panel's help
    /// text describes. Mono's grid does not look for the Parse method by itself.
    /// </summary>
    public class ColorBGRConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// Non-string values go to the base class; exceptions from Parse reach the caller.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            String s = value as String;
            return s != null ? ColorBGR.Parse(s) : base.ConvertFrom(context, culture, value);
        }
    }
}
