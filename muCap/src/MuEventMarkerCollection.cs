/*
 * Keeps marker type definitions in an untyped CollectionBase list and builds factory, lookup,
 * validation and DataTable conversion around them. CreateNew builds a marker from suggested values
 * but does not add it, so Add must follow before the next suggestion can see that marker.
 * ValidateOrException holds the uniqueness rules. IsValid and ValidateNoException wrap it, and
 * ToDataTable calls it first, so only a collection with distinct marker colors, distinct non-empty
 * names and distinct non-empty IDs can be turned into a table. FromDataTable runs no such check,
 * so a loaded collection may hold duplicates until it is validated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;

namespace CynoVik
{
    /// <summary>Collection with methods to re-/build marker type definitions. But basically just stores equal objs as MuEvM.Definition.</summary>
    public class MuEventMarkerCollection : CollectionBase
    {

        public MuEventMarkerCollection()
        {
            // One generator serves every display color suggestion of this instance, so those
            // suggestions come from a single pseudo-random sequence.
            rnd = new Random();
        }


        /// <summary>Create a new marker, autofilled with consecutive colors, guid and display colors, as well as default duration ticks</summary>
        public MuEventMarker CreateNew(string UniqueName = "", bool AutoFill = true)
        {
            // These are the values a marker keeps with AutoFill false: an empty color, Guid.Empty
            // (which validation rejects as an ID), key 0 and no duration.
            ColorBGR markerColor = Color.Empty;
            Guid uniqueID = Guid.Empty;
            ColorBGR disColor = Color.Empty;
            int triggerKey = 0;
            long durTicks = 0L;

            if (AutoFill)
            {
                markerColor = NextSuggestedColor();
                uniqueID = Guid.NewGuid();
                disColor = NextSuggestedDisplayColor();
                // Nothing here adds the marker, so two CreateNew calls without an Add in between
                // get the same key; e.g. with keys 48 and 50 stored, both get 51.
                triggerKey = NextTriggerKey();
                durTicks = MuCore.SecsToTicks(10.0); //10s
            }

            // The full constructor writes the trigger key straight to its field, so the
            // 48-or-above check of the TriggerKey setter does not run here and key 0 is stored as
            // is.
            return new MuEventMarker(markerColor, UniqueName, uniqueID, disColor, triggerKey, durTicks);
        }


        /// <summary>Add new MarkerType</summary>
        public void Add(MuEventMarker marker)
        {
            this.List.Add(marker);
        }

        private Random rnd;

        /// <summary>
        /// An empty collection, or one whose keys are all 0, yields 48, the lowest key the
        /// TriggerKey setter accepts; otherwise it is one above the highest, e.g. keys 48, 49 and
        /// 52 give 53.
        /// </summary>
        private int NextTriggerKey()
        {
            int highest = HighestKey;
            return highest == 0 ? 48 : highest + 1;
        }

        /// <summary>
        /// Maximum trigger key over all markers, starting from 0, so it is 0 for an empty
        /// collection.
        /// </summary>
        private int HighestKey
        {
            get
            {
                int highest = 0;
                foreach (MuEventMarker mt in this)
                {
                    highest = Math.Max(highest, mt.TriggerKey);
                }
                return highest;
            }
        }

        /// <summary>
        /// Returns black on each call, so every autofilled marker starts with the same marker color
        /// until that color is set otherwise.
        /// </summary>
        private ColorBGR NextSuggestedColor()
        {
            return Color.Black;
        }

        /// <summary>
        /// Random.Next gives a non-negative int, which ColorBGR.From turns into a color; display
        /// colors are not part of validation, so repeats are not checked.
        /// </summary>
        private ColorBGR NextSuggestedDisplayColor()
        {
            return ColorBGR.From(rnd.Next());
        }


        /// <summary>Will check for valid marker colorsm names, and ids.</summary>
        public bool IsValid
        {
            // Any exception from validation counts as invalid, not only the ArgumentExceptions it
            // throws itself.
            get
            {
                try
                {
                    ValidateOrException();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>Returns "" if ok.</summary>
        /// <returns></returns>
        public string ValidateNoException()
        {
            // Only the first failed rule is reported.
            try
            {
                ValidateOrException();
                return "";
            }
            catch (Exception exc)
            {
                return exc.Message;
            }
        }

        /// <summary>Will throw an argument exception if not sufficiently unique or informative.</summary>
        public void ValidateOrException()
        {
            // The checks run in this order and stop at the first failure, e.g. a list with both
            // duplicate colors and empty names reports only the colors.
            if (HasDuplicateColorCodes)
            {
                throw new ArgumentException("Marker list: duplicate color codes. Please fix.");
            }
            else if (!HasValidNames)
            {
                throw new ArgumentException("Marker list: empty or duplicate UniqueNames. Please fix.");
            }
            else if (!HasValidMarkerIDs)
            {
                throw new ArgumentException("Marker list: invalid or duplicate marker IDs. Please fix.");
            }
        }

        #region INTERNAL VALIDATION OMG

        private bool HasValidNames
        {
            get
            {
                // An empty name fails at once, without running the duplicate scan.
                bool validnames = true;
                foreach (MuEventMarker marker in this)
                {
                    if (marker.UniqueName == "")
                    {
                        validnames = false;
                        break;
                    }
                }
                validnames = validnames && !this.HasDuplicateNames;
                return validnames;
            }
        }

        private bool HasValidMarkerIDs
        {
            get
            {
                // Guid.Empty, the value CreateNew leaves without AutoFill, counts as no ID.
                bool validIDs = true;
                foreach (MuEventMarker marker in this)
                {
                    if (marker.UniqueID == Guid.Empty)
                    {
                        validIDs = false;
                        break;
                    }
                }
                validIDs = validIDs && !this.HasDuplicateIDs;
                return validIDs;
            }
        }

        private bool HasDuplicateIDs
        {
            get
            {
                // Every pair i<j is compared once, n*(n-1)/2 comparisons, e.g. 6 for 4 markers;
                // the !duplicate conditions end both loops at the first match.
                if (Count < 2) return false;

                bool duplicate = false;
                for (int thisMarker = 0; !duplicate && thisMarker < Count - 1; thisMarker++)
                {
                    for (int otherMarker = thisMarker + 1; !duplicate && otherMarker < Count; otherMarker++)
                    {
                        duplicate = duplicate || this[thisMarker].UniqueID == this[otherMarker].UniqueID;
                    }
                }
                return duplicate;
            }
        }

        private bool HasDuplicateColorCodes
        {
            get
            {
                // The same pairwise scan as for IDs, over MarkerColor, using the == of ColorBGR.
                if (Count < 2) return false;

                bool duplicate = false;
                for (int thisMarker = 0; !duplicate && thisMarker < Count - 1; thisMarker++)
                {
                    for (int otherMarker = thisMarker + 1; !duplicate && otherMarker < Count; otherMarker++)
                    {
                        duplicate = duplicate || this[thisMarker].MarkerColor == this[otherMarker].MarkerColor;
                    }
                }
                return duplicate;
            }
        }

        private bool HasDuplicateNames
        {
            get
            {
                if (Count < 2) return false;

                bool duplicate = false;
                for (int thisMarker = 0; !duplicate && thisMarker < Count - 1; thisMarker++)
                {
                    for (int otherMarker = thisMarker + 1; !duplicate && otherMarker < Count; otherMarker++)
                    {
                        // Names are compared with string ==, which is ordinal and case-sensitive,
                        // so "Smile" and "smile" are not duplicates.
                        duplicate = duplicate || this[thisMarker].UniqueName == this[otherMarker].UniqueName;
                    }
                }
                return duplicate;
            }
        }

        #endregion  //Validation

        /// <summary>Read access for interating over definitions</summary>
        public MuEventMarker this[int index]
        {
            get
            {
                // An index outside 0..Count-1 throws from the underlying list instead of returning
                // null.
                return (MuEventMarker)this.List[index];
            }
        }

        /// <summary>Read access for aquiring specific MarkerType by a color and doing stuff with it. Returns null if not found.</summary>
        public MuEventMarker this[ColorBGR col]
        {
            get
            {
                // Returns the first marker in list order with this color, so with duplicate colors
                // the later ones are not reachable here; null when none matches.
                MuEventMarker MTret = null;
                foreach (MuEventMarker m in this)
                {
                    if (m.MarkerColor == col)
                    {
                        MTret = m;
                        break;
                    }
                }
                return MTret;
            }
        }

        /// <summary>Read access for aquiring specific MarkerType by its unique name. Returns null if not found.</summary>
        public MuEventMarker this[string UniqueName]
        {
            get
            {
                // Same first-match search, by name with ordinal string ==; null when absent.
                MuEventMarker pm = null;
                for (int c = 0; c < this.List.Count; c++)
                {
                    if (((MuEventMarker)this.List[c]).UniqueName == UniqueName)
                    {
                        pm = (MuEventMarker)this.List[c];
                        break;
                    }
                }
                return pm;
            }
        }

        /// <summary>Read access for aquiring specific MarkerType by its unique ID. Returns null if not found.</summary>
        public MuEventMarker this[Guid uniqueID]
        {
            get
            {
                // Searching for Guid.Empty returns the first marker without an ID, if there is
                // one.
                MuEventMarker pm = null;
                for (int c = 0; c < this.List.Count; c++)
                {
                    if (((MuEventMarker)this.List[c]).UniqueID == uniqueID)
                    {
                        pm = (MuEventMarker)this.List[c];
                        break;
                    }
                }
                return pm;
            }
        }

        /// <summary>Builds collection from DataTable (e.g., existing marker definition file)</summary>
        public static MuEventMarkerCollection FromDataTable(DataTable markers)
        {
            // Only these two columns are required; the others are optional and are read only when
            // present.
            if (!markers.Columns.Contains("UniqueName") || !markers.Columns.Contains("MarkerColor"))
            {
                throw new ArgumentException("Load marker list: Need at least UniqueName and MarkerColor column.");
            }

            bool hasID = markers.Columns.Contains("UniqueID");
            bool hasDisplaycol = markers.Columns.Contains("DisplayColor");
            bool hasTrigKey = markers.Columns.Contains("TriggerKey");
            bool hasDefDur = markers.Columns.Contains("DefaultDurationTicks");

            MuEventMarkerCollection mtcoll = new MuEventMarkerCollection();
            MuEventMarker mt;
            // Each cell is cast straight to its type, so a column not typed as ColorBGR, string,
            // Guid, int or long, or a DBNull cell, makes the cast throw and no collection is
            // returned.
            foreach (DataRow r in markers.Rows)
            {
                mt = new MuEventMarker((ColorBGR)r["MarkerColor"], (string)r["UniqueName"]);

                if (hasID)
                    mt.UniqueID = (Guid)r["UniqueID"];
                if (hasDisplaycol)
                    mt.DisplayColor = (ColorBGR)r["DisplayColor"];
                // A key of 0 is the unset key that CreateNew without autofill stores; it stays
                // unset, as the setter takes keys from 48 only.
                if (hasTrigKey && (int)r["TriggerKey"] != 0)
                    mt.TriggerKey = (int)r["TriggerKey"];
                if (hasDefDur)
                    mt.DefaultDurationTicks = (long)r["DefaultDurationTicks"];

                mtcoll.Add(mt);
            }
            return mtcoll;
        }


        /// <summary>Returns this collection in DataTable form for easy storage. Guards against invalid data.</summary>
        public DataTable ToDataTable()
        {
            this.ValidateOrException();

            DataTable dt = new DataTable("MarkerDefinitions");

            dt.Columns.Add("MarkerColor", typeof(ColorBGR));
            // Without a type argument this column is string-typed.
            dt.Columns.Add("UniqueName");
            dt.Columns.Add("DefaultDurationTicks", typeof(long));
            dt.Columns.Add("UniqueID", typeof(Guid));
            dt.Columns.Add("TriggerKey", typeof(int));
            dt.Columns.Add("DisplayColor", typeof(ColorBGR));

            foreach (MuEventMarker mt in this)
            {
                // The values follow the column order added above; changing one order without the
                // other puts values into mismatched columns.
                dt.Rows.Add(mt.MarkerColor, mt.UniqueName, mt.DefaultDurationTicks, mt.UniqueID, mt.TriggerKey, mt.DisplayColor);
            }
            return dt;
        }


        /// <summary>Sets the same default event duration for all markers in the collection</summary>
        public void AllSetDefaultDuration(long defaultDurationTicks)
        {
            // The markers are the collection's own objects, so the new duration is seen wherever
            // these instances are held.
            foreach (MuEventMarker mt in this)
            {
                mt.DefaultDurationTicks = defaultDurationTicks;
            }
        }


        /// <summary>Returns true if there is a definition for this color in this collection. Uses the BGR color encoding.</summary>
        public bool ContainsDefinition(ColorBGR color)
        {
            // Linear scan through the color indexer; true when at least one marker has this color.
            return (!(this[color] == null));
        }


        /// <summary>Looks up a readable description or a default string (or "" for "undefined marker") for a given color from this collection. Uses the BGR color encoding.</summary>
        public string GetMarkerText(ColorBGR color, string defaultText = "undefined marker")
        {
            // The color is searched twice, once in ContainsDefinition and once in the indexer, and
            // the name of the first match is returned.
            return ContainsDefinition(color) ? this[color].UniqueName : defaultText;
        }



    }
}
