/*
 * Drives Form1's config, marker-list and video-cutting actions directly on files, without showing
 * dialogs. xUnit builds a new instance for each test, so every test gets its own Form1 and its own
 * temporary directory, and Dispose removes both. file writes the input files. run starts ffmpeg or
 * ffprobe, returns its standard output and fails the test on a non-zero exit code.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using CynoVik;
using Xunit;

namespace muEditor.Tests
{
    /// <summary>
    /// The editor's actions as Form1 runs them after its file dialogs. Needs an X display, and
    /// ffmpeg for the cutter.
    /// </summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps the directories of separate test instances apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "mueditor-tests-" + Guid.NewGuid());
        readonly Form1 form = new Form1();

        public EditorTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            form.Dispose();
            // The delete is recursive, so the clips and marker files that CutVideo writes into the
            // directory are removed too.
            Directory.Delete(dir, true);
        }

        string file(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        static string run(string program, string arguments)
        {
            Process p = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd();
            // Standard error is read and discarded; only standard output is returned.
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return output;
        }

        /// <summary>
        /// Marker definition columns. Durations are in ticks: 20000000 is 2 s for A and 30000000 is
        /// 3 s for B. Colours are written as three comma-separated numbers.
        /// </summary>
        const string Definitions = "MarkerColor;UniqueName;DefaultDurationTicks;UniqueID;TriggerKey;DisplayColor";
        const string MarkerA = "10,20,30;Stimulus A;20000000;11111111-1111-1111-1111-111111111111;48;255,0,0";
        const string MarkerB = "40,50,60;Stimulus B;30000000;22222222-2222-2222-2222-222222222222;49;0,255,0";

        [Fact]
        public void Config_OpenThenSave_WritesTheChangedKeysInShortFormat()
        {
            string[] hand = { "CaptureCamera;False", "MultiRecord;True", "TicksFilePath;t_%nn%.csv", "VideoFilePath;v_%nn%.wmv" };
            form.OpenConfig(file("hand.conf", hand));
            string saved = Path.Combine(dir, "saved.conf");
            form.SaveConfig(saved);
            // The saved file must hold exactly these lines in this order. TrimStart drops a byte
            // order mark left on the first line.
            Assert.Equal(hand, File.ReadAllLines(saved).Select(l => l.TrimStart('\uFEFF')));
        }

        [Fact]
        public void Markers_OpenThenSave_KeepTheList_AndDuplicateColoursAreRefused()
        {
            form.OpenMarkers(file("defs.csv", Definitions, MarkerA, MarkerB));
            string saved = Path.Combine(dir, "saved.csv");
            form.SaveMarkers(saved);
            Assert.Equal(new[] { Definitions, MarkerA, MarkerB }, File.ReadAllLines(saved).Select(l => l.TrimStart('\uFEFF')));

            // Opening accepts this list even though B now has A's colour; the duplicate is refused
            // only on save.
            form.OpenMarkers(file("dup.csv", Definitions, MarkerA, MarkerB.Replace("40,50,60", "10,20,30")));
            string refused = Path.Combine(dir, "refused.csv");
            ArgumentException ex = Assert.Throws<ArgumentException>(() => form.SaveMarkers(refused));
            Assert.Equal("Marker list: duplicate color codes. Please fix.", ex.Message);
            // The refusal comes before anything is written.
            Assert.False(File.Exists(refused));
        }

        [Fact]
        public void Markers_WithoutKeysOrWithSlashesInAName_SaveAndOpenAgain()
        {
            // The header leaves out the duration, trigger key and display colour columns, and the
            // quoted name contains a double slash.
            form.OpenMarkers(file("nokeys.csv", "MarkerColor;UniqueName;UniqueID", "10,20,30;\"see http://x\";11111111-1111-1111-1111-111111111111"));
            string saved = Path.Combine(dir, "saved.csv"), again = Path.Combine(dir, "again.csv");
            form.SaveMarkers(saved);
            form.OpenMarkers(saved);
            form.SaveMarkers(again);
            // The reopened file, saved again, must match the first save line for line, so the
            // quoting survives the round trip.
            Assert.Equal(File.ReadAllLines(saved), File.ReadAllLines(again));
            Assert.Contains("\"see http://x\"", File.ReadAllText(again));
        }

        [Fact]
        public void CutVideo_CutsClipsByTheDefinedMarkers_WithShiftedMarkerFiles()
        {
            string video = Path.Combine(dir, "rec.avi");
            // Makes a 40 s test pattern at 25 fps with a keyframe every 5 frames, which is every
            // 0.2 s.
            run("ffmpeg", "-loglevel error -y -f lavfi -i testsrc=duration=40:size=160x120:rate=25 -g 5 \"" + video + "\"");
            form.OpenMarkers(file("defs.csv", Definitions, MarkerA, MarkerB));
            // As muCap writes it: the run and end trigger colours and an undefined colour are
            // dropped, two neighbouring A markers fuse into 5-8.5 s, B lasts 20-23 s.
            string ticks = file("ticks.csv", "TimeNow;TimecodeSession;TimecodeTotal;TimecodeRecLength;TimecodeSequence;StartTimeTicks;MarkerColor;REF_MarkerName",
                "x;0;0;0;0;0;242,242,242;undefined marker",
                "x;0;0;0;0;50000000;10,20,30;Stimulus A",
                "x;0;0;0;0;60000000;1,2,3;undefined marker",
                "x;0;0;0;0;65000000;10,20,30;Stimulus A",
                "x;0;0;0;0;200000000;40,50,60;Stimulus B",
                "x;0;0;0;0;300000000;244,244,244;undefined marker");
            // Clips and their marker files are written beside the video as rec_NN.avi and
            // rec_NN.csv.
            form.CutVideo(video, ticks);

            // One second of buffer on each side: clips 4-9.5 s and 19-24 s.
            Assert.Equal(new[] { "MarkerColor;StartTimeTicks;StopTimeTicks", "10,20,30;10000000;45000000" },
                File.ReadAllLines(Path.Combine(dir, "rec_00.csv")).Select(l => l.TrimStart('\uFEFF')));
            // Marker times in each clip file are shifted to the clip's start. B's 20 s minus the
            // 19 s clip start gives 1 s, or 10000000 ticks, and its 23 s stop gives 40000000.
            Assert.Equal(new[] { "MarkerColor;StartTimeTicks;StopTimeTicks", "40,50,60;10000000;40000000" },
                File.ReadAllLines(Path.Combine(dir, "rec_01.csv")).Select(l => l.TrimStart('\uFEFF')));
            // The dropped markers yield no third clip.
            Assert.False(File.Exists(Path.Combine(dir, "rec_02.avi")));
            // The expected clip lengths come from the buffered ranges, 9.5 − 4 and 24 − 19
            // seconds, and are checked within 0.3 s.
            double[] expected = { 5.5, 5.0 };
            for (int n = 0; n < 2; n++)
            {
                string clip = Path.Combine(dir, "rec_0" + n + ".avi");
                // ffprobe prints only the container duration, with a dot as the decimal separator,
                // so it is parsed with the invariant culture.
                double seconds = double.Parse(run("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + clip + "\""), CultureInfo.InvariantCulture);
                Assert.InRange(seconds, expected[n] - 0.3, expected[n] + 0.3);
            }
        }
    }
}
