/*
 * Runs the builder's steps without its file dialogs. A temporary folder receives a definitions
 * file and one ticks file per recording, and newProject turns two recordings into a zipped
 * project. The tests then read that project's Meta.xml back with XPath. The constructor gives each
 * test its own folder and Dispose removes it. The round-trip test compares Meta.xml with
 * ProjectFilename stripped, because opening sets that node to the path the project was opened by.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using CynoVik;
using Xunit;

namespace frxBuilder.Tests
{
    /// <summary>
    /// The builder's actions as Form1 runs them after its file dialogs. Needs an X display.
    /// </summary>
    public class BuilderTests : IDisposable
    {
        const string IdA = "11111111-1111-1111-1111-111111111111";
        const string IdB = "22222222-2222-2222-2222-222222222222";
        /// <summary>
        /// The random suffix keeps tests apart, and xUnit builds a new instance, and so a new
        /// folder, for every test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "frxbuilder-tests-" + Guid.NewGuid());
        readonly string definitions;

        public BuilderTests()
        {
            Directory.CreateDirectory(dir);
            // Definitions are semicolon-separated. Stimulus A lasts 20000000 ticks (2 s) by
            // default and Stimulus B lasts 0. The scored stop time of A in the first test derives
            // from this default.
            definitions = file("defs.csv", "MarkerColor;UniqueName;DefaultDurationTicks;UniqueID;TriggerKey;DisplayColor",
                "10,20,30;Stimulus A;20000000;" + IdA + ";48;255,0,0",
                "40,50,60;Stimulus B;0;" + IdB + ";49;0,255,0");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string file(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// A ticks file as muCap writes it, with the run and end trigger colours around the markers.
        /// </summary>
        string ticks(string name, params string[] startAndColor)
        {
            // Every row fills columns 0 to 4 with placeholders, and each argument "start;colour"
            // lands in StartTimeTicks (5) and MarkerColor (6). Rows for the run colour at tick 0
            // and the end colour at 900000000 frame the markers.
            return file(name, new[] { "TimeNow;TimecodeSession;TimecodeTotal;TimecodeRecLength;TimecodeSequence;StartTimeTicks;MarkerColor;REF_MarkerName",
                "x;0;0;0;0;0;242,242,242;undefined marker" }
                .Concat(startAndColor.Select(s => "x;0;0;0;0;" + s + ";m"))
                .Concat(new[] { "x;0;0;0;0;900000000;244,244,244;undefined marker" }).ToArray());
        }

        /// <summary>
        /// Reads Meta.xml straight from the zip. The archive is closed before returning, but the
        /// loaded document stays usable.
        /// </summary>
        static XmlDocument meta(string project)
        {
            using (ZipArchive zip = ZipFile.OpenRead(project))
            using (Stream s = zip.GetEntry("Meta.xml").Open())
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(s);
                return xd;
            }
        }

        /// <summary>
        /// Meta.xml without ProjectFilename, which opening sets to the path the file was opened by.
        /// </summary>
        static string body(XmlDocument xd)
        {
            XmlNode filename = xd.SelectSingleNode("/Project/ProjectFilename");
            // Throws if ProjectFilename is missing, so a project without it fails the comparison
            // at once.
            filename.ParentNode.RemoveChild(filename);
            return xd.OuterXml;
        }

        /// <summary>
        /// Builds the shared two-participant project: p1 has an A marker, an undefined 1,2,3 colour
        /// and a B marker, and p2 has one B marker. The .avi files are never created here; only
        /// their paths are passed.
        /// </summary>
        string newProject()
        {
            string project = Path.Combine(dir, "x.frx");
            using (Form1 form = new Form1())
            {
                form.LoadMarkerDefinitions(definitions);
                form.AddRecording(Path.Combine(dir, "p1.avi"), ticks("p1.csv", "12345678;10,20,30", "50000000;1,2,3", "60000000;40,50,60"));
                form.AddRecording(Path.Combine(dir, "p2.avi"), ticks("p2.csv", "30000000;40,50,60"));
                form.SaveProjectAs(project);
            }
            return project;
        }

        [Fact]
        public void Recordings_BecomeAProject_WithTheDefinedMarkersInWholeMilliseconds()
        {
            string project = newProject();
            using (ZipArchive zip = ZipFile.OpenRead(project))
                Assert.Equal(new[] { "Meta.xml", "P1A1.xml", "P2A1.xml", "[Content_Types].xml" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));

            XmlDocument xd = meta(project);
            Assert.Equal(new[] { "p1", "p2" }, xd.SelectNodes("//ParticipantName").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal(Path.Combine(dir, "p1.avi"), xd.SelectSingleNode("//Participant[1]//SourceFilenames/string").InnerText);
            XmlNodeList scored = xd.SelectNodes("//Participant[1]//StartStopMarker");
            // Only two of p1's five rows are scored, because the 1,2,3 colour and the run and end
            // colours have no definition.
            Assert.Equal(2, scored.Count);
            // The start is kept in whole milliseconds: 12345678 ticks is 1234.5678 ms, cut to 1234
            // ms, which is 12340000 ticks. The stop adds A's default 20000000 to give 32340000.
            Assert.Equal(new[] { "12340000", "32340000", IdA }, scored[0].ChildNodes.Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal(new[] { "60000000", IdB }, new[] { scored[1]["StartTimeTicks"].InnerText, scored[1]["MarkerID"].InnerText });
            Assert.Equal(new[] { IdA, IdB }, xd.SelectNodes("/Project/EventMarkers/EventMarker/UniqueID").Cast<XmlNode>().Select(n => n.InnerText));
            // IDs are bare numbers, as the results part names P2A1.xml carry them.
            Assert.Equal(new[] { "2", "1", "2" }, new[] { "//Participant[2]/UniqueID", "//Participant[2]//Analysis/UniqueID", "//Participant[2]//Analysis/ParticipantID" }
                .Select(x => xd.SelectSingleNode(x).InnerText));
        }

        [Fact]
        public void AnAnalysisAddedAfterARemoval_GetsAnIDOfItsOwn()
        {
            FrParticipant participant = new FrParticipant(1, "p1");
            for (int i = 0; i < 3; i++)
                participant.AddNewAnalysis();
            participant.Analyses.Remove(0);
            // A1 to A3 are issued and one is removed. The expected P1A4 shows that the new number
            // is not the remaining count plus one, which would give 3 and could repeat an existing
            // part name.
            Assert.Equal("P1A4.xml", participant.AddNewAnalysis().StorableResultsPartID);
        }

        [Fact]
        public void OpenedProject_SavesUnchanged_AndTakesAnotherRecordingWithoutLoss()
        {
            string project = newProject();
            // This reference body is taken before the project is opened again.
            string before = body(meta(project));
            using (Form1 form = new Form1())
            {
                form.OpenProject(project);
                form.SaveProject();
                // Opening and saving with no change must give the same Meta.xml body.
                Assert.Equal(before, body(meta(project)));

                form.LoadMarkerDefinitions(definitions);
                form.AddRecording(Path.Combine(dir, "p3.avi"), ticks("p3.csv", "20000000;10,20,30"));
                form.SaveProject();
            }
            XmlDocument xd = meta(project);
            Assert.Equal(new[] { "p1", "p2", "p3" }, xd.SelectNodes("//ParticipantName").Cast<XmlNode>().Select(n => n.InnerText));
            string after = body(xd);
            // Both strings are cut at the old closing tag's position. The new participant goes
            // after p1 and p2, so everything before that position must stay identical.
            Assert.Equal(before.Substring(0, before.IndexOf("</Participants>")), after.Substring(0, before.IndexOf("</Participants>")));
            using (ZipArchive zip = ZipFile.OpenRead(project))
                Assert.NotNull(zip.GetEntry("P3A1.xml"));
        }

        [Fact]
        public void Opening_AFileThatIsNoProject_Throws()
        {
            using (Form1 form = new Form1())
            {
                // Plain text is not a zip archive, and opening it is expected to fail with
                // InvalidDataException, which .NET's zip reader raises for such data.
                Assert.Throws<InvalidDataException>(() => form.OpenProject(file("text.frx", "not a zip")));

                string zipOnly = Path.Combine(dir, "other.frx");
                using (ZipArchive zip = ZipFile.Open(zipOnly, ZipArchiveMode.Create))
                    zip.CreateEntry("readme.txt");
                // A valid zip without Meta.xml must be told apart and raise FileLoadException
                // instead.
                Assert.Throws<FileLoadException>(() => form.OpenProject(zipOnly));
            }
        }
    }
}
