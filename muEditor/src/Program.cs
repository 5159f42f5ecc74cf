/*
 * Application entry point: sets the main thread's culture, then runs Form1 on a single-threaded
 * apartment thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace CynoVik
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string language = "en-GB"; //or en-GB or nl-NL

            System.Globalization.CultureInfo ci = new
            System.Globalization.CultureInfo(language);

            // Setting both cultures makes number formatting and UI resources follow the chosen
            // language.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
