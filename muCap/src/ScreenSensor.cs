/*
 * Reads the color of one screen pixel by copying a 1×1 screen area into a bitmap; ScreenSensor
 * keeps one bitmap and Graphics for a fixed point across calls, while ScreenSensorStatic creates
 * and disposes them on each call.
 */
using System.Drawing;

namespace CynoVik
{
    public class ScreenSensor
    {
        Point p;
        Graphics g;

        Size size = new Size(1, 1);
        Bitmap b = new Bitmap(1, 1);

        public ScreenSensor(Point pos)
        {
            p = pos;
            g = Graphics.FromImage(b);
        }

        ~ScreenSensor()
        {
            g.Dispose();
            b.Dispose();
        }

        public Color GetPixel()
        {
            g.CopyFromScreen(p, Point.Empty, size);
            return b.GetPixel(0, 0);
        }
    }

    public static class ScreenSensorStatic
    {
        public static Color GetPixel(Point pos)
        {
            using (Bitmap b = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(b))
            {
                g.CopyFromScreen(pos, Point.Empty, b.Size);
                return b.GetPixel(0, 0);
            }
        }
    }
}
