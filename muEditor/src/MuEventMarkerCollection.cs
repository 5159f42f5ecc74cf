/*
 * Defines event markers and a list of them. Each marker is identified by a color code and carries
 * a name, GUID, display color, trigger key and default duration, and the list looks markers up by
 * color, name or GUID. CreateNew fills a new marker from suggestions drawn from the list's current
 * state, such as one past the highest trigger key and a random display color, but does not add it.
 * ValidateOrException checks color codes, names and IDs for emptiness and duplicates. ToDataTable
 * runs it before writing, while FromDataTable reads the same columns back without validating.
 */
using System;

namespace CynoVik
{
    public class MuEventMarker
    {
        public MuEventMarker() { }
        public MuEventMarker(ColorBGR markerColor, String uniqueName = "")
        {
            _markerColor = markerColor;
            _UniqueName = uniqueName;
        }
        /// <summary>
        /// Stores the key straight in the field, so the property's lower bound is bypassed and 0
        /// can stand for an unset key.
        /// </summary>
        public MuEventMarker(ColorBGR markerColor, String uniqueName, Guid uniqueID, System.Drawing.Color dispCol,
            int triggerKey = 0, Int64 defaultDurationTicks = 0)
        {
            _markerColor = markerColor;
            _UniqueName = uniqueName;
            _UniqueID = uniqueID;
            _displayColor = dispCol;
            _TriggerKey = triggerKey;
            DefaultDurationTicks = defaultDurationTicks;
        }
        /// <summary>
        /// Color.Empty converts to 0,0,0 through ColorBGR's implicit operator, so an unset marker
        /// color equals black.
        /// </summary>
        private ColorBGR _markerColor = System.Drawing.Color.Empty; // = color id
        public ColorBGR MarkerColor { get { return _markerColor; } set { _markerColor = value; } }
        private String _UniqueName = "";
        public String UniqueName { get { return _UniqueName; } set { _UniqueName = value; } }
        private Guid _UniqueID = Guid.Empty;
        public Guid UniqueID { get { return _UniqueID; } set { _UniqueID = value; } }
        private ColorBGR _displayColor = System.Drawing.Color.Empty;
        public ColorBGR DisplayColor { get { return _displayColor; } set { _displayColor = value; } }

        private int _TriggerKey = 0;
        public int TriggerKey
        {
            get { return _TriggerKey; }
            set
            {
                if(value < 48)
                    throw new ArgumentOutOfRangeException("TriggerKey", "Has to be >= 48 for FaceReader (equals ASCII key codes if you're interested).");
                _TriggerKey = value;
            }
        }
        /// <summary>
        /// A public field in ticks; MuCore's marker-time builder treats 0 as open-ended and gives
        /// such a marker ten hours.
        /// </summary>
        public Int64 DefaultDurationTicks = 0;
        /// <summary>
        /// Converts through MuCore, whose TicksToSecs and SecsToTicks throw beyond one year; 10
        /// seconds becomes 100,000,000 ticks.
        /// </summary>
        public Double DefaultDuration { get { return MuCore.TicksToSecs(DefaultDurationTicks); }
            set { DefaultDurationTicks = MuCore.SecsToTicks(value); } }

        #region methods
        public override String ToString()
        {
            return this._markerColor.ToString() + "," + this._UniqueName;
        }
        #endregion
    }
    /** colors are handled by ints right now, with format iBGR (note the lower case "i") */
    public class MuEventMarkerCollection : System.Collections.CollectionBase
    {
        #region constructors
        /// <summary>
        /// One Random per list, so successive display colors come from a single sequence.
        /// </summary>
        public MuEventMarkerCollection()
        {
            rnd = new Random();
        }
        /** Creates a new marker with the given unique name, filling all other properties according to internally used methods.
         * Use this to create a new marker. 
         * If AutoFill = false, only the marker color and uniqueName will be inserted, while the rest will be empty. */
        public MuEventMarker CreateNew(String UniqueName = "", bool AutoFill = true)
        {
            ColorBGR newMarkerCol = System.Drawing.Color.Empty;
            Guid newMarkerID = Guid.Empty;
            ColorBGR newMarkerDisplayCol = System.Drawing.Color.Empty;
            int newMarkerTriggerKey = 0;
            Int64 defaultDuration = 0;
            // Without AutoFill the marker keeps color 0,0,0, an empty GUID, key 0 and duration 0,
            // so it fails HasValidMarkerIDs until an ID is set.
            if(AutoFill)
            {
                newMarkerCol = NextSuggestedColor();
                // Get a GUID
                newMarkerID = Guid.NewGuid();
                newMarkerDisplayCol = NextSuggestedDisplayColor();
                // This is computed from the list's current contents, and CreateNew does not add
                // the marker, so two calls before Add yield the same key.
                newMarkerTriggerKey = NextTriggerKey();
                defaultDuration = MuCore.SecsToTicks(10);
            }
            // Create full marker
            return new MuEventMarker(
                newMarkerCol, UniqueName, newMarkerID, newMarkerDisplayCol, newMarkerTriggerKey, defaultDuration);
        }
        #endregion
        /// <summary>
        /// Nothing is checked on add; duplicates are only caught by the validation members.
        /// </summary>
        public void Add(MuEventMarker marker)
        {
            this.List.Add(marker);
        }
        #region auto-completion helper methods
        /// <summary>
        /// HighestKey is 0 for an empty list or when every key is unset, giving 48; otherwise the
        /// result is the highest key plus one, so keys 48 and 50 give 51 and gaps are not refilled.
        /// </summary>
        private int NextTriggerKey()
        {
            int nextKey = HighestKey;
            if (nextKey == 0)
                return 48;
            else
                return nextKey + 1;
        }
        private int HighestKey
        {
            get
            {
                int key = 0;
                foreach (MuEventMarker m in this)
                {
                    key = Math.Max(key, m.TriggerKey);
                }
                return key;
            }
        }
        /// <summary>
        /// Always black, which converts to 0,0,0.
        /// </summary>
        private ColorBGR NextSuggestedColor()
        {
            return System.Drawing.Color.Black;
        }
        System.Random rnd;
        /// <summary>
        /// Random.Next returns a non-negative int; From(int) keeps its low 24 bits as red, green
        /// and blue and drops the rest.
        /// </summary>
        private ColorBGR NextSuggestedDisplayColor()
        {
            return ColorBGR.From(rnd.Next());
        }
        #endregion
        #region checks, methods, indexers
        #region checks
        /// <summary>
        /// Any exception from validation is caught and turned into false.
        /// </summary>
        public bool IsValid
        {
            get { try { ValidateOrException(); return true; } catch { return false; } }
        }
        /// <summary>
        /// Returns an empty string on success, otherwise the message of the first failing check.
        /// </summary>
        public String ValidateNoException()
        {
            try { this.ValidateOrException(); return ""; } catch(Exception e) { return e.Message; }
        }
        /// <summary>
        /// Checks run in this order and stop at the first failure: color codes, then names, then
        /// IDs.
        /// </summary>
        public void ValidateOrException()
        {
            if(this.HasDuplicateColorCodes)
                throw new ArgumentException("Marker list: duplicate color codes. Please fix.");
            if (!HasValidNames)
                throw new ArgumentException("Marker list: empty or duplicate UniqueNames. Please fix.");
            if (!HasValidMarkerIDs)
                throw new ArgumentException("Marker list: invalid or duplicate marker IDs. Please fix.");
        }
        // is valid: has unique, non zero names, and no duplicates
        private bool HasValidNames
        {
            // A name counts as missing only when it equals the empty string, and the list must
            // also pass the duplicate-name check.
            get
            {
                bool valid = true;
                foreach(MuEventMarker m in this)
                {
                    if(m.UniqueName == "")
                    {
                        valid = false;
                        break;
                    }
                }
                valid = valid && !(this.HasDuplicateNames);
                return valid;
            }
        }

        /// <summary>
        /// Guid.Empty counts as invalid, as does any GUID shared by two markers.
        /// </summary>
        private bool HasValidMarkerIDs
        {
            get
            {
                bool valid = true;
                foreach(MuEventMarker m in this)
                {
                    if(m.UniqueID == Guid.Empty)
                    {
                        valid = false;
                        break;
                    }
                }
                valid = valid && !(HasDuplicateIDs);
                return valid;
            }
        }
        /// <summary>
        /// Compares each pair once, with j above i, so three markers give the pairs (0,1), (0,2)
        /// and (1,2). The !duplicate conditions end both loops at the first match, and lists under
        /// two markers return false early.
        /// </summary>
        private bool HasDuplicateIDs
        {
            get
            {
                if(this.Count < 2)
                    return false;
                bool duplicate = false;
                int i, j;
                for(i = 0; !duplicate && i < (this.Count - 1); i++)
                    for(j = i + 1; !duplicate && j < this.Count; j++)
                        duplicate = duplicate || (this[i].UniqueID == this[j].UniqueID);
                return duplicate;
            }
        }
        /// <summary>
        /// Same pairwise scan; ColorBGR's == ends in Equals, which compares the packed BGR values.
        /// </summary>
        private bool HasDuplicateColorCodes
        {
            get
            {
                if (this.Count < 2)
                    return false; // can't have duplicates in empty list or with 1 item only
                bool duplicate = false;
                int i, j;
                for (i = 0; !duplicate && i < (this.Count - 1); i++)
                    for (j = i + 1; !duplicate && j < this.Count; j++)
                        duplicate = duplicate || (this[i].MarkerColor == this[j].MarkerColor);
                return duplicate;
            }
        }
        /// <summary>
        /// Same pairwise scan with string ==, which is ordinal and case-sensitive.
        /// </summary>
        private bool HasDuplicateNames
        {
            get
            {
                if (this.Count < 2)
                    return false; // can't have duplicates in empty list or with 1 item only
                bool duplicate = false;
                int i, j;
                for (i = 0; !duplicate && i < (this.Count - 1); i++)
                    for (j = i + 1; !duplicate && j < this.Count; j++)
                        duplicate = duplicate || (this[i].UniqueName == this[j].UniqueName);
                return duplicate;
            }
        }
        #endregion
        #region indexers

        public MuEventMarker this[int index]
        {
            get
            {
                return (MuEventMarker)this.List[index];
            }
        }
        /// <summary>
        /// A linear search returning the first marker with that color, or null; ContainsDefinition
        /// and GetMarkerText rely on the null.
        /// </summary>
        public MuEventMarker this[ColorBGR col]
        {
            get
            {
                MuEventMarker def = null;
                foreach(MuEventMarker m in this)
                    if(m.MarkerColor == col)
                    {
                        def = m;
                        break;
                    }
                return def;
            }
        }
        /// <summary>
        /// Returns the first marker whose name matches exactly, or null.
        /// </summary>
        public MuEventMarker this[String UniqueName]
        {
            get
            {
                MuEventMarker def = null;
                for(int i = 0; i < this.List.Count; i++)
                    if(((MuEventMarker)this.List[i]).UniqueName == UniqueName)
                    {
                        def = (MuEventMarker)this.List[i];
                        break;
                    }
                return def;
            }
        }
        /// <summary>
        /// Returns the first match or null; searching for Guid.Empty returns the first marker
        /// without an ID.
        /// </summary>
        public MuEventMarker this[Guid uniqueID]
        {
            get
            {
                MuEventMarker def = null;
                for (int i = 0; i < this.List.Count; i++)
                    if (((MuEventMarker)this.List[i]).UniqueID == uniqueID)
                    {
                        def = (MuEventMarker)this.List[i];
                        break;
                    }
                return def;
            }
        }
        #endregion
        #endregion
        #region IO routines
        /// <summary>Creates a marker collection from a data table. Must contain column with header "MarkerColor" and "UniqueName";
        /// columns "UniqueID", "DisplayColor", "TriggerKey" and "DefaultDurationTicks" will be used if existing.
        /// <exception cref="System.ArgumentException">Thrown when data invalid, i.e. header names MarkerColor and UniqueName
        /// do not exist.</exception> </summary>
        public static MuEventMarkerCollection FromDataTable(System.Data.DataTable markers)
        {
            // Both required columns must exist or ArgumentException is thrown; the others are
            // optional and detected once here.
            if (! (markers.Columns.Contains("UniqueName") && markers.Columns.Contains("MarkerColor") )
                    )
                throw new ArgumentException("Load marker list: Need at least UniqueName and MarkerColor column.");
            bool useUniqueID = markers.Columns.Contains("UniqueID");
            bool useDisplayColor = markers.Columns.Contains("DisplayColor");
            bool useKey = markers.Columns.Contains("TriggerKey");
            bool useDefaultDuration = markers.Columns.Contains("DefaultDurationTicks");

            MuEventMarkerCollection ret = new MuEventMarkerCollection();
            foreach (System.Data.DataRow r in markers.Rows)
            {
                // The casts unbox cell values, so each column must hold the exact types
                // ToDataTable writes (ColorBGR, String, Guid, int, Int64); DBNull or a different
                // numeric type throws InvalidCastException.
                MuEventMarker m = new MuEventMarker((ColorBGR)r["MarkerColor"], (String)r["UniqueName"]);
                if (useUniqueID)
                    m.UniqueID = (Guid)r["UniqueID"];
                if (useDisplayColor)
                    m.DisplayColor = (ColorBGR)r["DisplayColor"];
                // A key of 0 is the unset key that the constructors store; it stays unset, as
                // the setter takes keys from 48 only.
                if (useKey && (int)r["TriggerKey"] != 0)
                    m.TriggerKey = (int)r["TriggerKey"];
                if (useDefaultDuration)
                    m.DefaultDurationTicks = (Int64)r["DefaultDurationTicks"];
                // Rows are added without validation; duplicates or empty names surface only when a
                // validation member is called.
                ret.Add(m);
            }
            return ret;
        }
        /// <summary> Returns a data table containing all markers, or throws an exception. </summary>
        /// <exception cref="System.ArgumentException">If marker info not consistent (use validator first!).</exception>
        public System.Data.DataTable ToDataTable()
        {
            // Validation throws before any table is built, so an inconsistent list is never
            // written.
            ValidateOrException();
            // use properties also if not in use
            System.Data.DataTable dtMarkerlist = new System.Data.DataTable("MarkerDefinitions");
            // Column order must match the argument order of Rows.Add below, since values are
            // placed by position.
            dtMarkerlist.Columns.Add("MarkerColor", typeof(ColorBGR));
            dtMarkerlist.Columns.Add("UniqueName", typeof(String));
            dtMarkerlist.Columns.Add("DefaultDurationTicks", typeof(Int64));
            dtMarkerlist.Columns.Add("UniqueID", typeof(Guid));
            dtMarkerlist.Columns.Add("TriggerKey", typeof(int));
            dtMarkerlist.Columns.Add("DisplayColor", typeof(ColorBGR));

            foreach (MuEventMarker m in this)
                dtMarkerlist.Rows.Add(m.MarkerColor, m.UniqueName, m.DefaultDurationTicks, m.UniqueID, m.TriggerKey, m.DisplayColor);
            return dtMarkerlist;
        }
        
        #endregion
        #region auxillary
        /// <summary>
        /// Overwrites the duration on every marker, with no range check.
        /// </summary>
        public void AllSetDefaultDuration(Int64 defaultDurationTicks)
        {
            foreach (MuEventMarker m in this)
                m.DefaultDurationTicks = defaultDurationTicks;
        }
        public bool ContainsDefinition(ColorBGR color)
        {
            return (!(this[color] == null));
        }
        /// <summary>
        /// Looks the color up twice: once through ContainsDefinition and once more for the name.
        /// </summary>
        public String GetMarkerText(ColorBGR color, String defaultText = "undefined marker")
        {
            if (this.ContainsDefinition(color))
                return this[color].UniqueName;
            else
                return defaultText;
        }
        #endregion
    }
}
