/*
 * Represents one project stored as a zip archive, with the project metadata in a Meta.xml entry. A
 * project comes either from CreateEmptyProject, which marks it unsaved, or from OpenProjectFile,
 * which validates Meta.xml and loads it through ParseXml. FileSave writes Meta.xml from ToXml,
 * adds any missing template entries, then clears the unsaved flag. Disposing throws while changes
 * are unsaved, so a newly created project must go through FileSave before Dispose.
 */
using System;
using System.IO.Compression;
using System.IO;
using System.Xml;
using System.Reflection;

namespace CynoVik
{
    class FrxProject2 : IDisposable
    {
        #region Members
        private bool _isDisposed;
        private bool _unsavedChanges;
        public bool alreadyAdding = false;
        #endregion

        #region Open/Close
        public bool IsDisposed { get { return _isDisposed; } }
        public bool UnsavedChanges { get { return _unsavedChanges; } }

        /// <summary>
        /// Written to Meta.xml as the participant count, not the highest participant ID: with IDs 1
        /// and 3 the value is 2.
        /// </summary>
        public int UID { get { return Participants.Count; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // If Close throws, _isDisposed stays false, so Dispose can be called again after
            // saving.
            if (_isDisposed) return;
            if (disposing) Close(false);
            _isDisposed = true;
        }

        private void Close(bool discardUnsavedChanges = false)
        {
            // Throws when changes are pending and the caller does not ask to discard them; Dispose
            // passes false, so it refuses to drop unsaved changes.
            if (!discardUnsavedChanges && _unsavedChanges) throw new System.InvalidOperationException("Unsaved changes. Explicitly discard if desired.");
        }

        #endregion

        #region Properties
        /// <summary>
        /// Entry names to remove from the archive on save, acted on only when the file already
        /// existed.
        /// </summary>
        private string[] filesAnalysesToDelete = new string[0];

        public string frxVersion = "5.1.1";
        public string ProjectName = "";
        public string ProjectFolder = "";
        public string ProjectFilename = "";
        public FrParticipantCollection Participants = new FrParticipantCollection();
        public FrEventMarkerCollection EventMarkers = new FrEventMarkerCollection();
        #endregion

        #region IO
        private FrxProject2()
        {
        }

        public static FrxProject2 CreateEmptyProject(string projname)
        {
            return CreateEmptyProject(projname, "");
        }

        public static FrxProject2 CreateEmptyProject(string projname, string projfolder)
        {
            FrxProject2 p = new FrxProject2();
            p.ProjectName = projname;
            p.ProjectFolder = projfolder;
            // A fresh project has never been written, so it starts with pending changes.
            p._unsavedChanges = true;
            return p;
        }

        public static FrxProject2 OpenProjectFile(string filename)
        {
            FrxProject2 p = new FrxProject2();
            using (System.IO.Compression.ZipArchive ziparchive = ZipFile.Open(filename, ZipArchiveMode.Read))
            {
                ZipArchiveEntry metaEntry = ziparchive.GetEntry("Meta.xml");
                // Both entries must be present; a zip lacking either is rejected before any XML is
                // read.
                if (metaEntry == null || ziparchive.GetEntry("[Content_Types].xml") == null)
                    throw new FileLoadException("Error loading " + filename + ". Not a FaceReader 5 project file.");

                using (System.IO.Stream fstream = metaEntry.Open())
                    p.ReadMetaXMLFile(fstream);

                // Set after parsing because ParseXml also loads ProjectFilename from Meta.xml; the
                // path actually opened replaces the stored one.
                p.ProjectFilename = filename;
                return p;
            }
        }

        public void FileSave(bool SkipIfNoChangesWereMade = false)
        {
            // With the flag true, a project opened and not changed is left untouched on disk.
            if (SkipIfNoChangesWereMade && !_unsavedChanges) return;

            // The name is derived only once: folder "data" and name "Study" give the full path of
            // data plus a backslash plus Study.frx, while an empty folder gives "Study.frx"
            // relative to the current directory.
            if (ProjectFilename == "")
            {
                if (ProjectFolder != "")
                    ProjectFolder = Path.GetFullPath(ProjectFolder) + "\\";

                ProjectFilename = ProjectFolder + ProjectName + ".frx";
            }

            var assembly = Assembly.GetExecutingAssembly();
            // Checked before opening, since Update mode creates the archive when the file is
            // missing.
            bool exists = File.Exists(ProjectFilename);
            using (ZipArchive ziparchive = ZipFile.Open(ProjectFilename, ZipArchiveMode.Update))
            {
                ZipArchiveEntry entry;
                System.IO.Stream resourceStream, fstream;

                // Copied from an embedded resource only when absent, so an existing content-types
                // entry is kept.
                if (ziparchive.GetEntry("[Content_Types].xml") == null)
                {
                    entry = ziparchive.CreateEntry("[Content_Types].xml");
                    resourceStream = assembly.GetManifestResourceStream("CynoVik.Resources.[Content_Types].xml");
                    fstream = entry.Open();
                    resourceStream.CopyTo(fstream);
                    fstream.Dispose();
                    resourceStream.Dispose();
                }

                entry = ziparchive.GetEntry("Meta.xml");
                // Deleting and recreating writes Meta.xml from scratch, so no bytes from a longer
                // earlier version remain.
                if (entry != null) entry.Delete();
                entry = ziparchive.CreateEntry("Meta.xml");
                fstream = entry.Open();

                // WriteMetaXMLFile closes fstream through its writer, so it is not disposed here.
                WriteMetaXMLFile(fstream);

                if (exists)
                {
                    foreach (string entryname in filesAnalysesToDelete)
                    {
                        ZipArchiveEntry zae = ziparchive.GetEntry(entryname);
                        if (zae != null)
                            zae.Delete();
                    }
                }

                foreach (FrParticipant par in Participants)
                {
                    foreach (FrAnalysis a in par.Analyses)
                    {
                        // Each analysis gets a part named by StorableResultsPartID, filled from
                        // the PxAx.xml template resource only when missing, so existing results
                        // entries are never overwritten.
                        if (ziparchive.GetEntry(a.StorableResultsPartID) == null)
                        {
                            entry = ziparchive.CreateEntry(a.StorableResultsPartID);
                            resourceStream = assembly.GetManifestResourceStream("CynoVik.Resources.PxAx.xml");
                            fstream = entry.Open();
                            resourceStream.CopyTo(fstream);
                            fstream.Dispose();
                            resourceStream.Dispose();
                        }
                    }
                }
            }
            // Reached only after the archive is disposed without an exception, so a failed save
            // keeps the unsaved flag set.
            _unsavedChanges = false;
        }
        #endregion

        #region XML

        private void ReadMetaXMLFile(System.IO.Stream fstream)
        {
            XmlDocument xd = new XmlDocument();
            // Malformed XML makes Load throw before any field of the project is changed.
            xd.Load(fstream);

            validateXmlProjectStructure(xd);
            ParseXmlDoc(xd);
        }

        private void validateXmlProjectStructure(XmlDocument xd)
        {
            if (xd.SelectSingleNode("/Project") == null)
                throw new ArgumentException("XML structure doesn't represent FRX project.");

            // Counts all top-level nodes, so a declaration or comment beside the Project root
            // makes the check fail.
            if (xd.ChildNodes.Count != 1)
                throw new ArgumentException("XML structure doesn't represent FRX project.");

            // Only the exact text "5.1.1" passes.
            if (!xd.SelectSingleNode("/Project/FRXVersion").InnerText.Equals("5.1.1"))
                throw new ArgumentException("Unsupported FaceReader Version. Currently can only read v5.1.1");
        }

        private void ParseXmlDoc(XmlDocument xdoc)
        {
            // Validation guarantees that this single child is the Project element.
            XmlNode xn = xdoc.FirstChild;
            ParseXml(xn);
        }

        /// <summary>
        /// Reads back every value that ToXml writes; UID follows the participants and Stimuli is
        /// always empty.
        /// </summary>
        private void ParseXml(XmlNode xproject)
        {
            // Fields are replaced in place; Participants and EventMarkers become new collections
            // built from their child elements.
            alreadyAdding = FrxHelper.xmlbool(xproject, "alreadyAdding");
            frxVersion = FrxHelper.xmltext(xproject, "FRXVersion");
            ProjectName = FrxHelper.xmltext(xproject, "ProjectName");
            ProjectFolder = FrxHelper.xmltext(xproject, "ProjectFolder");
            ProjectFilename = FrxHelper.xmltext(xproject, "ProjectFilename");
            Participants = FrParticipantCollection.FromXml(xproject["Participants"]);
            EventMarkers = FrEventMarkerCollection.FromXml(xproject["EventMarkers"]);
        }
        private void WriteMetaXMLFile(System.IO.Stream fstream)
        {
            //Создаем поток для записи
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Meta.xml holds the Project element alone: validateXmlProjectStructure rejects a
            // document with a leading XML declaration.
            settings.OmitXmlDeclaration = true;
            // Disposing the writer closes the entry stream too.
            settings.CloseOutput = true;
            XmlWriter writer = XmlWriter.Create(fstream, settings);
            //Запись данных
            XmlDocument xdoc = ToXmlDoc();
            xdoc.WriteTo(writer);
            //Закрываем поток записи
            writer.Dispose();
        }

        /// <summary>
        /// The Project node from ToXml becomes the only child of the document, which is what
        /// validateXmlProjectStructure expects on reading.
        /// </summary>
        private System.Xml.XmlDocument ToXmlDoc()
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.AppendChild(this.ToXml(xdoc));
            return xdoc;
        }

        private System.Xml.XmlNode ToXml(XmlDocument xdocContext)
        {
            // Children follow a fixed order: the flag and name fields, then Participants,
            // EventMarkers, an empty Stimuli and UID last.
            System.Xml.XmlNode xproject = xdocContext.CreateNode(System.Xml.XmlNodeType.Element, "Project", "");

            XmlAttribute xmlns_xsi = xdocContext.CreateAttribute("xmlns:xsi");
            xmlns_xsi.Value = "http://www.w3.org/2001/XMLSchema-instance";
            xproject.Attributes.Append(xmlns_xsi);
            XmlAttribute xmlns_xsd = xdocContext.CreateAttribute("xmlns:xsd");
            xmlns_xsd.Value = "http://www.w3.org/2001/XMLSchema";
            xproject.Attributes.Append(xmlns_xsd);

            FrxHelper.xmlappendel(xdocContext, xproject, "alreadyAdding", this.alreadyAdding);
            FrxHelper.xmlappendel(xdocContext, xproject, "FRXVersion", frxVersion);
            FrxHelper.xmlappendel(xdocContext, xproject, "ProjectName", ProjectName);
            FrxHelper.xmlappendel(xdocContext, xproject, "ProjectFolder", ProjectFolder);
            FrxHelper.xmlappendel(xdocContext, xproject, "ProjectFilename", ProjectFilename);

            // Participants are written in list order, which FromXml requires to be ascending by ID
            // when the file is read back.
            xproject.AppendChild(Participants.ToXml(xdocContext));
            xproject.AppendChild(EventMarkers.ToXml(xdocContext));
            xproject.AppendChild(xdocContext.CreateElement("Stimuli"));
            FrxHelper.xmlappendel(xdocContext, xproject, "UID", this.UID);
            return xproject;

        }
        #endregion
    }
}
