// STAND-IN: not the DirectShow capture library. The camera, the microphone and the DirectShow graph
// behind DirectX.Capture are devices that this machine lacks, so this plain replacement lists one
// video and one audio device, creates an (empty) file at Filename when a recording starts, and counts
// the writer's timecode with a stopwatch. Built as DirectShowLib-2005.dll, the DLL that muCap checks
// for at start-up. Only the members that muCap calls are here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace DirectX.Capture
{
    /// <summary>
    /// One capture device as listed by Filters.
    /// </summary>
    public class Filter
    {
    }

    /// <summary>
    /// The capture devices of this machine: one stand-in camera and one stand-in microphone.
    /// </summary>
    public static class Filters
    {
        public static readonly IList<Filter> VideoInputDevices = new Filter[] { new Filter() };
        public static readonly IList<Filter> AudioInputDevices = new Filter[] { new Filter() };
    }

    /// <summary>
    /// Records from one video and one audio device into Filename. The writer's timecode runs while
    /// started, is held while paused, and starts from 0 for each new file.
    /// </summary>
    public class Capture : IDisposable
    {
        #region PROPERTIES
        /// <summary>
        /// Destination of the next recording; a change takes effect at the next Start after Stop.
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// The control the preview is shown on; the stand-in has no picture to show.
        /// </summary>
        public Control PreviewWindow { get; set; }
        #endregion

        #region PRIVATE VARIABLES
        readonly Stopwatch writerClock = new Stopwatch();
        bool fileOpen;
        #endregion

        public Capture(Filter videoDevice, Filter audioDevice, string filename)
        {
            Filename = filename;
        }

        #region PUBLIC METHODS
        /// <summary>
        /// Starts a new recording into Filename, or resumes a paused one.
        /// </summary>
        public void Start()
        {
            if (!fileOpen)
            {
                File.Create(Filename).Dispose();
                writerClock.Reset();
                fileOpen = true;
            }
            writerClock.Start();
        }

        public void Pause()
        {
            writerClock.Stop();
        }

        /// <summary>
        /// Ends the recording; the next Start begins a new file.
        /// </summary>
        public void Stop()
        {
            writerClock.Stop();
            fileOpen = false;
        }

        /// <summary>
        /// Ticks written to the current file so far.
        /// </summary>
        public long getTimecodeWriter()
        {
            return writerClock.Elapsed.Ticks;
        }

        public void Dispose()
        {
            Stop();
        }
        #endregion
    }
}
