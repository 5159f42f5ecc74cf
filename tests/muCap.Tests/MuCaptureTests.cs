/*
 * Shows colours on a small borderless window and lets MuCapture sample the pixel at its centre.
 * Windows Forms messages are pumped on the test thread until the expected state or row count
 * appears. Each test gets a fresh folder, where ticks and video file names are numbered through
 * the %nn% pattern, and afterwards reads the written ticks file back by column. The constructor
 * shows the window before any test samples it, and a quit request from the capture only sets a
 * flag.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CynoVik;
using Xunit;

namespace muCap.Tests
{
    /// <summary>
    /// Drives MuCapture through a real window showing trigger colours at its sensor pixel, as the
    /// lab's experiment screen does. Needs an X display.
    /// </summary>
    public class MuCaptureTests : IDisposable
    {
        static readonly Color Marker = Color.FromArgb(10, 20, 30);
        static readonly Color Undefined = Color.FromArgb(1, 2, 3);
        readonly string dir = Path.Combine(Path.GetTempPath(), "mucap-tests-" + Guid.NewGuid());
        readonly Form screen;
        bool quitRequested;

        public MuCaptureTests()
        {
            Directory.CreateDirectory(dir);
            // xUnit may run the test without a context. Installing a
            // WindowsFormsSynchronizationContext lets work posted to this thread run whenever
            // Application.DoEvents pumps messages.
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            screen = new Form();
            screen.FormBorderStyle = FormBorderStyle.None;
            screen.StartPosition = FormStartPosition.Manual;
            screen.Location = new Point(0, 0);
            // The sensor pixel sits at the window's centre, (60, 60), and TopMost keeps other
            // windows off it.
            screen.Size = new Size(120, 120);
            screen.TopMost = true;
            screen.Show();
            // The condition is never true, so this waits the full 300 ms and the window is painted
            // before any sampling.
            PumpUntil(() => false, 300);
        }

        public void Dispose()
        {
            screen.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns the condition's last value, so it gives false if the condition has not held
        /// within millis. DoEvents lets timers and handlers on this thread run between checks.
        /// </summary>
        static bool PumpUntil(Func<bool> condition, int millis = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < millis)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        void show(Color color, Func<bool> until)
        {
            screen.BackColor = color;
            // Refresh paints at once, so the new colour is on screen before the waiting begins.
            screen.Refresh();
            Assert.True(PumpUntil(until), "capture did not react to " + color);
        }

        MuConf config(bool camera, bool multiRecord)
        {
            MuConf conf = MuConf.LabDefault;
            conf.CaptureCamera = camera;
            conf.MultiRecord = multiRecord;
            conf.ScreenPixelPos = screen.PointToScreen(new Point(60, 60));
            // %nn% stands for a file number, and the multi-record test expects ticks_01.csv and
            // ticks_02.csv for two runs.
            conf.TicksFilePathRaw = Path.Combine(dir, "ticks_%nn%.csv");
            conf.VideoFilePathRaw = Path.Combine(dir, "video_%nn%.wmv");
            return conf;
        }

        MuCapture start(MuConf conf)
        {
            MuEventMarkerCollection defs = new MuEventMarkerCollection();
            defs.Add(new MuEventMarker(Marker, "Stimulus A"));
            MuCapture cap = new MuCapture(conf, defs);
            cap.QuitRequest += (s, e) => quitRequested = true;
            return cap;
        }

        static string[] column(string ticksFile, int index)
        {
            // Skips the header line. Index 5 is StartTimeTicks, 6 the colour and 7 the marker
            // name.
            return File.ReadAllLines(ticksFile).Skip(1).Select(l => l.Split(';')[index]).ToArray();
        }

        [Fact]
        public void TriggerColours_DriveTheStates_AndOtherColoursBecomeNamedRows()
        {
            MuConf conf = config(false, false);
            using (MuCapture cap = start(conf))
            {
                Assert.Equal(MuCapture.States.Ready, cap.CurrentState);
                show(Undefined, () => cap.CurrentSensorColor.ToArgb() == Undefined.ToArgb());
                // A colour seen while Ready is sampled but writes no ticks file.
                Assert.False(File.Exists(conf.TicksFilePath));

                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                // The two rows are the run row and the marker row.
                show(Marker, () => cap.Records.Rows.Count == 2);
                show(Undefined, () => cap.Records.Rows.Count == 3);
                show(conf.PxTriggerPauseColor, () => cap.CurrentState == MuCapture.States.Paused);
                show(Marker, () => cap.CurrentSensorColor.ToArgb() == Marker.ToArgb());
                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                show(conf.PxTriggerEndColor, () => cap.CurrentState == MuCapture.States.Finished);
                show(conf.PxTriggerQuitColor, () => quitRequested);

                // The marker shown while paused is not recorded.
                Assert.Equal(new[] { "undefined marker", "Stimulus A", "undefined marker", "undefined marker", "undefined marker", "undefined marker" },
                    column(conf.TicksFilePath, 7));
                // The rows in order are run, marker, undefined 1,2,3, pause 243, run again 242 and
                // end 244. The quit colour shown last adds no row.
                Assert.Equal(new[] { "242,242,242", "10,20,30", "1,2,3", "243,243,243", "242,242,242", "244,244,244" },
                    column(conf.TicksFilePath, 6));
            }
        }

        [Fact]
        public void MultiRecord_ReArmsAfterTheEndColour_WithTheNextFileNumber()
        {
            MuConf conf = config(false, true);
            using (MuCapture cap = start(conf))
            {
                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                // The run and end rows make two, and with MultiRecord the capture returns to Ready
                // instead of Finished.
                show(conf.PxTriggerEndColor, () => cap.Records.Rows.Count == 2);
                Assert.Equal(MuCapture.States.Ready, cap.CurrentState);
                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                // Records keeps the first file's two rows, so the second file's run and marker
                // rows bring the count to four.
                show(Marker, () => cap.Records.Rows.Count == 4);
            }
            // The first file holds only its own two rows.
            Assert.Equal(2, column(Path.Combine(dir, "ticks_01.csv"), 0).Length);
            Assert.Equal(new[] { "242,242,242", "10,20,30" }, column(Path.Combine(dir, "ticks_02.csv"), 6));
        }

        [Fact]
        public void CameraCapture_WritesTheVideo_AndTicksFollowTheWriterAcrossAPause()
        {
            MuConf conf = config(true, false);
            using (MuCapture cap = start(conf))
            {
                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                // The video file must already exist once recording runs.
                Assert.True(File.Exists(conf.VideoFilePath));
                show(conf.PxTriggerPauseColor, () => cap.CurrentState == MuCapture.States.Paused);
                // Half a second of pause that the writer's timecode must not count.
                Thread.Sleep(500);
                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                // Run, pause, resume and marker make four rows.
                show(Marker, () => cap.Records.Rows.Count == 4);
                show(conf.PxTriggerEndColor, () => cap.CurrentState == MuCapture.States.Finished);
            }
            long[] ticks = column(conf.TicksFilePath, 5).Select(long.Parse).ToArray();
            // The writer's timecode is held while paused, so the resume row carries the pause row's
            // ticks, and a new file starts from 0.
            Assert.True(ticks[0] < TimeSpan.FromMilliseconds(100).Ticks);
            Assert.True(ticks[2] - ticks[1] < TimeSpan.FromMilliseconds(100).Ticks);
            // Ticks keep rising after the resume: the marker comes later, and the end row is not
            // earlier than the marker.
            Assert.True(ticks[3] > ticks[2] && ticks[4] >= ticks[3]);
        }

        [Fact]
        public void PixelTracker_StoppedDuringATick_StaysStopped()
        {
            // Tracks the same centre pixel directly, without MuCapture.
            PixelTracker tracker = new PixelTracker(screen.PointToScreen(new Point(60, 60)));
            int changes = 0;
            // The handler stops the tracker from inside its own change event.
            tracker.PixelColorChanged += (s, e) => { changes++; tracker.StopWhenReady(); };
            tracker.Run();
            show(Marker, () => changes == 1);
            screen.BackColor = Undefined;
            screen.Refresh();
            // A second colour change within 500 ms must raise no further event.
            Assert.False(PumpUntil(() => changes > 1, 500));
        }

        [Fact]
        public void StatusWindow_RefusesToCloseUntilQuitIsAllowed()
        {
            MuConf conf = config(false, false);
            using (MuCapture cap = start(conf))
            using (ClientForm form = new ClientForm(cap))
            {
                // Placed at (300, 300), clear of the 120×120 screen window and its sensor pixel.
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(300, 300);
                form.Show();
                // Closing while Ready is refused, so the form stays visible.
                form.Close();
                Application.DoEvents();
                Assert.True(form.Visible);

                show(conf.PxTriggerRunColor, () => cap.CurrentState == MuCapture.States.Running);
                show(conf.PxTriggerEndColor, () => cap.CurrentState == MuCapture.States.Finished);
                // Once the capture is Finished, the same Close is expected to succeed.
                form.Close();
                Assert.True(PumpUntil(() => !form.Visible));
            }
        }
    }
}
