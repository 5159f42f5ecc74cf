using DirectX.Capture;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CynoVik
{
    /// <summary>
    /// Capture module for one recording session: drives the video capture and the pixel tracker,
    /// and moves between the States values as trigger colours arrive. Colour events are handled on
    /// the synchronization context that was current when the instance was built, so state changes
    /// and records are applied on that thread.
    /// </summary>
    public class MuCapture : IDisposable
    {
        #region GLOBAL ENUM
        /// <summary>
        /// Lifecycle order is NotReady, Ready, Running and Paused (which may alternate), then
        /// Finished, or back to Ready when MultiRecord is set. Disposal always ends in NotReady.
        /// </summary>
        public enum States
        {
            NotReady,
            Ready,
            Running,
            Paused,
            Finished,
        }
        #endregion
#region GLOBAL STATIC METHODS

#endregion

#region GLOBAL PROPERTIES
        /// <summary>
        /// IsDisposed
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }
        /// <summary>
        /// Config
        /// </summary>
        public MuConf Config
        {
            get
            {
                return this.conf;
            }
        }

        /// <summary>
        /// Flow control/syncing, real-time clock, recorded markers
        /// </summary>
        public DataTable Records
        {
            get
            {
                return records;
            }
        }
        /// <summary>
        /// Capture module state. Event StateChanged will be generated on every state change occurs.
        /// </summary>
        public States CurrentState
        {
            get
            {
                return _CurrentState;
            }
            // Every assignment raises StateChanged, even when the new value equals the old one, so
            // subscribers may see repeated states.
            private set
            {
                _CurrentState = value;
                OnStateChanged(new MuCaptureStateEventArgs(value));
            }
        }
        /// <summary>
        /// CurrentSensorColor
        /// </summary>
        public Color CurrentSensorColor
        {
            get
            {
                // Only valid when CaptureScreen is enabled; otherwise pxTrack is never created and
                // this throws a NullReferenceException.
                return pxTrack.CurrentColor;
            }
        }
        /// <summary>
        /// CurrentSensorFPS
        /// </summary>
        public double CurrentSensorFPS
        {
            get
            {
                return this.pxTrack.CurrentFPS;
            }
        }
        /// <summary>
        /// How long (time) has elapsed since the current sequence started.
        /// </summary>
        public TimeSpan TimecodeCurrentSequenceTime
        {
            get
            {
                return clock_seq.Elapsed;
            }
        }
        /// <summary>
        /// How long (time) has elapsed since the complete data recording started.
        /// </summary>
        public TimeSpan TimecodeCurrentRecordTime
        {
            get
            {
                return clock_reclength.Elapsed;
            }
        }
        /// <summary>
        /// How long has elapsed since the recording started, excluding idle(ready) periods
        /// </summary>
        public TimeSpan TimecodeSessionRecordTime
        {
            get
            {
                // Unlike the sequence and record clocks, clock_total is never reset, so across
                // several MultiRecord passes it sums all running time and excludes paused and
                // ready periods.
                return clock_total.Elapsed;
            }
        }
        /// <summary>
        /// How long has elapsed since this capture module was first run.
        /// </summary>
        public TimeSpan TimecodeSessionRuntime
        {
            get
            {
                // dtStartTime stays at MinValue until the first Run, so before that the runtime
                // reads zero instead of a huge span measured from year one.
                if(dtStartTime == DateTime.MinValue)
                    return TimeSpan.Zero;
                return DateTime.Now - dtStartTime; 
            }
        }
        /// <summary>
        /// TimecodeCurrentAccurateTime
        /// </summary>
        public TimeSpan TimecodeCurrentAccurateTime
        {
            get
            {
                // With a camera, the time comes from the capture writer's own timecode, converted
                // from ticks; without one it falls back to the record-length stopwatch.
                if(this.cam != null)
                    return TimeSpan.FromTicks(cam.getTimecodeWriter());
                return TimecodeCurrentRecordTime;
            }
        }

        /// <summary>
        /// The winform control on which the preview window is to be displayed
        /// </summary>
        public Control PreviewControl
        {
            get
            {
                // Returns null rather than throwing when camera capture is off, while the setter
                // throws in the same case.
                if(conf.CaptureCamera && cam != null)
                {
                    return cam.PreviewWindow;
                }
                return null;
            }
            set
            {
                if(conf.CaptureCamera && cam != null)
                {
                    cam.PreviewWindow = value;
                }
                else
                {
                    throw new InvalidOperationException("Camera capture not initialized, cannot set preview window.");
                }
            }
        }
        /// <summary>
        /// Thread context of muCapture class. This is thread-safe. This object can be used for synchronous calls of methods from the Graphical user interface thread
        /// </summary>
        public SynchronizationContext CaptureThreadContext
        {
            get
            {
                return syncContext;
            }
        }
#endregion
#region GLOBAL EVENTS
        public event EventHandler<MuCaptureStateEventArgs> StateChanged;
        public event EventHandler<MuCaptureColorEventArgs> PixelColorChanged;
        public event EventHandler<EventArgs> QuitRequest;
#endregion        
#region PRIVATE VARIABLES
        MuConf conf;
        MuEventMarkerCollection markers;
        Capture cam; 
        PixelTracker pxTrack;
        Stopwatch clock_seq;
        Stopwatch clock_reclength;
        Stopwatch clock_total;
        DateTime dtStartTime = DateTime.MinValue;
        SynchronizationContext syncContext;
        DataTable records;
        StreamWriter filerecords;        
        bool _disposed;
        States _CurrentState;
#endregion
#region CONSTRUCTORS

        /// <summary>
        /// muCapture Constructor
        /// </summary>
        /// <param name="config">Application config MuConf</param>
        /// <param name="markerdefs">Marker definitions, labels...</param>
        public MuCapture(MuConf config, MuEventMarkerCollection markerdefs)
        {
            // The context is captured here and used to marshal tracker events back, so the
            // constructor must run on a thread that has one, such as the Windows Forms UI thread
            // after a form exists.
            if (SynchronizationContext.Current == null)
                throw new InvalidOperationException("No thread synhronization context available for capture. System error.");                            // Current returns null if none set
            syncContext = SynchronizationContext.Current;
            conf = config;
            markers = markerdefs;
            clock_seq = new Stopwatch();
            clock_reclength = new Stopwatch();
            clock_total = new Stopwatch();

            if (conf.CaptureCamera)
                cam = new Capture(Filters.VideoInputDevices[conf.VideoDeviceNumber], Filters.AudioInputDevices[0], conf.VideoFilePath);
            if (conf.CaptureScreen)
            {
                #region recordTable
                // The column order defines the column order of the ticks file, because both the
                // header and each row are written by column index.
                records = new DataTable();
                records.Columns.Add("TimeNow", typeof(DateTime));
                records.Columns.Add("TimecodeSession", typeof(TimeSpan));
                records.Columns.Add("TimecodeTotal", typeof(TimeSpan));
                records.Columns.Add("TimecodeRecLength", typeof(TimeSpan));
                records.Columns.Add("TimecodeSequence", typeof(TimeSpan));
                records.Columns.Add("StartTimeTicks", typeof(long));
                records.Columns.Add("MarkerColor", typeof(ColorBGR));
                records.Columns.Add("REF_MarkerName", typeof(string));
                #endregion
                this.pxTrack = new PixelTracker(conf.ScreenPixelPos);
                // The handler is subscribed before Run so that no colour change raised at start-up
                // is missed.
                pxTrack.PixelColorChanged += new EventHandler<PxTrackerEventArgs>(pxTrack_PixelColorChanged);
                pxTrack.Run();
            }

            // Setting Ready raises StateChanged from inside the constructor, before the caller has
            // been able to subscribe.
            CurrentState = States.Ready;            // Finally, we are ready for data to come in

        }

        /// <summary>
        /// Opens the ticks file, overwriting any existing one, and writes the header line.
        /// AutoFlush keeps every record on disk even if the process ends without a Stop.
        /// </summary>
        private void initTicksFileStream()
        {
            if (filerecords != null)
                filerecords.Close();
            filerecords = new StreamWriter(conf.TicksFilePath);
            filerecords.AutoFlush = true;
            for (int iCol = 0; iCol < records.Columns.Count; iCol++)
            {
                DataColumn column = records.Columns[iCol];
                filerecords.Write(escape(column.ColumnName,";"));
                if (iCol < records.Columns.Count - 1)
                    filerecords.Write(";");
            }
            filerecords.WriteLine();
        }

        #endregion
#region DISPOSAL
        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {
            // The boolean argument selects managed cleanup. Finalizer suppression follows because
            // nothing is left for a finalizer to do.
            Dispose(true);          // Dispose both managed and unmanaged resources. Suppress true
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// IDisosable(Disposing = True)
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // A second call does nothing, because _disposed is already set.
            if (!_disposed)
            {
                if (disposing)
                {
                    //release managed resources here
                    clock_seq.Stop();
                    clock_reclength.Stop();
                    clock_total.Stop();
                    if (records != null)
                        records.Dispose();
                    if (conf.CaptureScreen)
                    {
                        if (pxTrack != null)
                        {
                            // A new delegate for the same target and method compares equal, so
                            // this removes the handler that was added in the constructor.
                            pxTrack.PixelColorChanged -= new EventHandler<PxTrackerEventArgs>(pxTrack_PixelColorChanged);
                            pxTrack.Close();
                        }
                    }
                    if (conf.CaptureCamera)
                    {
                        if (cam != null)
                        {
                            cam.Dispose();
                        }
                    }
                    if (filerecords != null)
                        filerecords.Close();
                    // Raises StateChanged during disposal, so subscribers must not touch resources
                    // that have already been released.
                    CurrentState = States.NotReady;
                }

            }
            _disposed = true;
        }
        #endregion
#region EVENT HANDLERS
        /// <summary>
        /// Pixel Intensity Sensor has detected a pixel RGB value change.
        /// </summary>
        private void pxTrack_PixelColorChanged(object sender, PxTrackerEventArgs e)  // post the call to the muCapture class thread context
        {
            // Tracker events may come from another thread. Posting queues the handling on the
            // capture context asynchronously and does not wait for it to finish.
            syncContext.Post(new SendOrPostCallback(pxTrackColorChangedDelegate), e);
        }

        private void pxTrackColorChangedDelegate(object o)
        {
            PxTrackerEventArgs e = o as PxTrackerEventArgs;

            // Trigger handling runs before listeners hear of the colour, so when PixelColorChanged
            // fires, CurrentState already reflects any transition this colour caused.
            resolveColor(e.PxColor);
            OnPixelColorChanged(new MuCaptureColorEventArgs(e.PxColor));
        }
        #endregion
#region PRIVATE METHODS
        /// <summary>
        /// Interpret pixel color according to the rules and assumptions defined in this app.
        /// </summary>
        private void resolveColor(ColorBGR color)
        {
            // Trigger colours are tested in a fixed priority: run, pause, end, quit. A trigger
            // colour that is active but does not fit the current state is ignored and is not
            // logged as a marker.
            try
            {
                if (conf.PxTriggerRunActive && color == conf.PxTriggerRunColor)
                {
                    if (CurrentState == States.Ready || CurrentState == States.Paused)
                    {
                        Run();
                    }
                }
                else if (conf.PxTriggerPauseActive && color == conf.PxTriggerPauseColor)
                {
                    if (CurrentState == States.Running)
                    {
                        Pause();
                    }
                }
                else if (conf.PxTriggerEndActive && color == conf.PxTriggerEndColor)
                {
                    if (CurrentState == States.Running || CurrentState == States.Paused)
                    {
                        Stop();
                    }
                }
                else if (conf.PxTriggerQuitActive && color == conf.PxTriggerQuitColor)
                {
                    // Quit stops first so the video and ticks file are closed before QuitRequest
                    // listeners act. It also applies in Ready or Finished, where Stop does
                    // nothing.
                    Stop();
                    OnQuitRequest(new EventArgs());
                }
                else if (CurrentState == States.Running)
                {
                    addRecord(color);
                }
            }
            catch (Exception ex)
            {
                // A failure while handling a trigger is recorded as a row carrying the error text
                // instead of propagating to the posting context. If addRecord itself threw, that
                // exception does escape.
                addRecord(color, "Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends one row to the table and mirrors it to the ticks file, opening the file on the
        /// first write if needed. An empty msg means the marker text is looked up from the colour.
        /// </summary>
        private void addRecord(ColorBGR color, string msg = "")
        {
            MuPerformance.Log("muCap\tAddRecord", TimecodeCurrentAccurateTime.Ticks);
            if (msg == "")
                msg = markers.GetMarkerText(color, "undefined marker");
            // The accurate timecode is read a second time here, so the ticks stored can differ
            // slightly from the value just logged.
            DataRow row = records.Rows.Add(DateTime.Now, TimecodeSessionRuntime, clock_total.Elapsed, clock_reclength.Elapsed, clock_seq.Elapsed, TimecodeCurrentAccurateTime.Ticks, color, msg);
            if (filerecords == null)
                initTicksFileStream();
            for (int iCol = 0; iCol < records.Columns.Count; iCol++)
            {
                object column = row[iCol];
                filerecords.Write(escape(column.ToString(),";"));
                if (iCol < records.Columns.Count - 1)
                    filerecords.Write(";");
            }
            filerecords.WriteLine();
        }
        /// <summary>
        /// Escape chars in the given string (remove quotation marks and put quotation marks at the ends of the string if needed)
        /// </summary>
        /// <param name="data">String to be processed</param>
        /// <param name="separator">the string that will be regarded as a syntax element for the purpose of escape</param>
        /// <returns></returns>
        private string escape(string data, string separator = ";")
        {
            // Quotes are stripped rather than doubled, so a field never contains a quote
            // character. Only a field holding the separator, a newline or "//" (a comment to the
            // loader) is wrapped, for example a;b becomes "a;b".
            data = data.Replace("\"", "");
            if (data.Contains(separator) || data.Contains("\n") || data.Contains("//"))
            {
                return "\"" + data + "\"";
            }
            else
            {
                return data;
            }
        }
#endregion
#region INVOKING EVENTS
        /// <summary>
        /// This will generate event PixelColorChanged.
        /// </summary>
        private void OnPixelColorChanged(MuCaptureColorEventArgs e)
        {
            if (PixelColorChanged != null)
                PixelColorChanged(this, e);        // inform remote(gui) side about the change
        }
        /// <summary>
        /// Generate event StateChanged.
        /// </summary>
        private void OnStateChanged(MuCaptureStateEventArgs e)
        {
            if(this.StateChanged != null)
                this.StateChanged(this, e);
        }

        private void OnQuitRequest(EventArgs e)
        {
            if(this.QuitRequest != null)
                this.QuitRequest(this, e);
        }
#endregion
#region PUBLIC METHODS
        /// <summary>
        /// Initiates the video capture thread. From idle state (ready|paused).
        /// </summary>
        public void Run()
        {
            // Calls in any other state are ignored. A start from Ready opens a new take; a start
            // from Paused resumes the current one.
            if (CurrentState != States.Ready && CurrentState != States.Paused)
                return;
            if (CurrentState == States.Ready)
            {
                if (conf.CaptureCamera)
                {
                    MuPerformance.Log("muCap\tRunStartCamStart", TimecodeCurrentAccurateTime.Ticks);
                    cam.Start();
                    MuPerformance.Log("muCap\tRunStartCamStarted", TimecodeCurrentAccurateTime.Ticks);
                }
                // A new take zeroes the sequence and record-length clocks and recreates the ticks
                // file. Resuming zeroes only the sequence clock, so record length keeps
                // accumulating across pauses.
                clock_seq.Reset();
                clock_reclength.Reset();
                if (conf.CaptureScreen)
                {
                    if (filerecords != null)
                        filerecords.Close();
                    initTicksFileStream();
                }
            }
            else if (CurrentState == States.Paused)
            {
                if (conf.CaptureCamera)
                {
                    MuPerformance.Log("muCap\tRunUnpauseCamStart", TimecodeCurrentAccurateTime.Ticks);
                    cam.Start();
                    MuPerformance.Log("muCap\tRunUnpauseCamStarted", TimecodeCurrentAccurateTime.Ticks);
                }
                clock_seq.Reset();
            }
            if (conf.CaptureScreen)
            {
                // The run marker is written before the clocks start, so its sequence and record
                // timecodes are those of the stopped clocks: zero on a new take, the paused values
                // on a resume.
                addRecord(conf.PxTriggerRunColor);
            }
            if (dtStartTime == DateTime.MinValue)
                dtStartTime = DateTime.Now;
            clock_seq.Start();
            clock_reclength.Start();
            clock_total.Start();
            CurrentState = States.Running;
            MuPerformance.Log("muCap\tRunCompleteClocksStarted", TimecodeCurrentAccurateTime.Ticks);
            // Blocks the calling thread, usually the UI context, for one second after entering
            // Running. Posted colour events queue up during this time and are handled afterwards.
            Thread.Sleep(1000);
            MuPerformance.Log("muCap\tRunCompleteClocksStarted1000later", TimecodeCurrentAccurateTime.Ticks);
        }
        /// <summary>
        /// Pauses the capture thread. From state Running
        /// </summary>
        public void Pause()
        {
            if (CurrentState != States.Running)
                return;
            if (conf.CaptureCamera)
            {
                MuPerformance.Log("muCap\tPauseCam", TimecodeCurrentAccurateTime.Ticks);
                cam.Pause();
                MuPerformance.Log("muCap\tPauseCamPaused", TimecodeCurrentAccurateTime.Ticks);
            }
            // Clocks are stopped before the pause marker is written, so that marker carries the
            // final elapsed values of the sequence.
            clock_seq.Stop();
            clock_reclength.Stop();
            clock_total.Stop();
            if (conf.CaptureScreen)
            {
                addRecord(conf.PxTriggerPauseColor);
            }
            CurrentState = States.Paused;
            MuPerformance.Log("muCap\tPauseComplete", TimecodeCurrentAccurateTime.Ticks);
        }
        /// <summary>
        /// Stops the video capture thread and ends up the capture module work cycle. From state Running or Paused
        /// </summary>
        public void Stop()
        {
            if (CurrentState != States.Running && CurrentState != States.Paused)
                return;
            // This entry is logged with a timecode of 0 instead of a measured value.
            MuPerformance.Log("muCap\tStop", 0);
            if (conf.CaptureCamera)
            {
                MuPerformance.Log("muCap\tStopCam", TimecodeCurrentAccurateTime.Ticks);
                cam.Stop();
                MuPerformance.Log("muCap\tStopCamStopped", TimecodeCurrentAccurateTime.Ticks);
            }
            clock_seq.Stop();
            clock_reclength.Stop();
            clock_total.Stop();
            if (conf.CaptureScreen)
            {
                addRecord(conf.PxTriggerEndColor);
                // The ticks file is closed and the field cleared, so a record written before the
                // next Run (an error row after a re-arm) opens the next ticks file.
                filerecords.Close();
                filerecords = null;
            }
            MuPerformance.Log("muCap\tStopComplete", TimecodeCurrentAccurateTime.Ticks);
            // With MultiRecord, the module returns to Ready for the next take instead of reaching
            // Finished.
            if (conf.MultiRecord)
            {
                ReArm();
            }
            else
            {
                CurrentState = States.Finished;
            }
        }

        /// <summary>
        /// Rearm for a new recording.
        /// </summary>
        private void ReArm()
        {
            // Incrementing the counter changes the %nn% expansion, so the next video and ticks
            // paths differ, for example from _01 to _02 when the template contains _%nn%.
            conf.MultiRecNumber += 1;
            if (conf.CaptureCamera)
            {
                this.cam.Filename = this.conf.VideoFilePath;
            }
            clock_seq.Reset();
            clock_reclength.Reset();
            CurrentState = States.Ready;
        }
        #endregion
    }
    public class MuCaptureStateEventArgs : EventArgs
    {
        private MuCapture.States _state;
        public MuCapture.States NewState
        {
            get
            {
                return this._state;
            }
        }
        public MuCaptureStateEventArgs(MuCapture.States newState)
        {
            _state = newState;
        }
    }
    public class MuCaptureColorEventArgs : EventArgs
    {
        private ColorBGR pxcol;
        public ColorBGR PxColor
        {
            get
            {
                return pxcol;
            }
        }
        public MuCaptureColorEventArgs(ColorBGR color)
        {
            pxcol = color;
        }

    }
}
