#define TRACE
using System;
using System.Diagnostics;

namespace CynoVik
{
    internal class MuLog
    {
        public static void log(object o)
        {
#if FORCE_MULOG_DEBUG
            Debug.WriteLine(o);
#endif
        }
    }

    internal class MuPerformance
    {
        static Stopwatch sw = new Stopwatch();

        public static void StartWatch()
        {
#if FORCE_MULOG_DEBUG
            sw.Start();
#endif
        }

        public static void ResetWatch()
        {
#if FORCE_MULOG_DEBUG
            sw.Reset();
#endif
        }

        public static void Log(string item, long ticks1 = 0, string info = "")
        {
#if FORCE_MULOG_DEBUG
            if (ticks1 == 0) ticks1 = 1; //thus ticks2/1 is always valid
            float perc = 100 * (float)sw.ElapsedTicks / (float)ticks1;
            String s = String.Format("{0:00.00} ms ({1:0.00} %)", (float)sw.ElapsedMilliseconds, perc);
            Debug.WriteLine(s + "\t\t" + item + ": " + info);
#endif
        }

        public static void PrintList()
        {
		}
    }

}
