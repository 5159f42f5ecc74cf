using System;
using System.Collections.Generic;
using System.Linq;


namespace CynoVik
{
    /** Marker list with start and stop points, suited for cutting videos or other routines, but not good for streaming.
     * As p.e. virtual LPT only sends trigger once, stop markers cannot be sent. Use MuEventMarkerCollection for triggering.
     * Make use of MuCore.MuStartStopMarkerCollection_BuildMarkerTimes() to fill StopMarker timings using default times
     * given in marker definition list.
     * Start and Stop Times are "ABSOLUTE TICK STAMPS" to the beginning of all recordings, i.e. 
     *      new TimeSpan(TICKS_ONE_MINUTE * 90).Hours
     * would actually return 3 hours (is probably not what you want ;) ).
     * Back to one hour (first hour of recordings):
     *      new TimeSpan(TICKS_ONE_MINUTE * 90).Subtract(TimeSpan.FromHours(2)).Hours 
     * Note that TimeSpans work nicely as direct input to streaming events
     */
    public class MuStartStopMarker
    {
        public MuStartStopMarker()
        {
            MarkerColor = System.Drawing.Color.Empty;
            REF_RecordingTime = TimeSpan.Zero;
            REF_MarkerName = "";
        }
        public MuStartStopMarker(ColorBGR markerColor, Int64 starttimeticks = 0, Int64 stoptimeticks = 0)
            : this()
        {
            MarkerColor = markerColor;
            StartTimeTicks = starttimeticks;
            StopTimeTicks = stoptimeticks;
        }
        public MuStartStopMarker(ColorBGR markerColor, Int64 starttimeticks, Int64 stoptimeticks,
                    String refName, TimeSpan refRecordingTime)
            : this()
        {
            MarkerColor = markerColor;
            REF_RecordingTime = refRecordingTime;
            StartTimeTicks = starttimeticks;
            StopTimeTicks = stoptimeticks;
            REF_MarkerName = refName;
        }
        public ColorBGR MarkerColor { get; set; }
        public Int64 StartTimeTicks { get; set; }
        public Int64 StopTimeTicks { get; set; }
        public TimeSpan REF_RecordingTime { get; set; }
        public String REF_MarkerName { get; set; }

        public override String ToString()
        {
            return MarkerColor + "," + StartTimeTicks + "," + StopTimeTicks;
        }
    }

    /// <summary>
    /// Use list for video cut-operations etc. Can not contain stop times except for every entry containing a default
    /// stop time (2013 in new marker collection code => will be 0 in all else, but uses a sub-class for stop-start events).
    /// No "StopMarkerType" exists.
    /// Thus third argument is ignored (will be double count if Stop-Marker is defined as MuEventMarker (CynoVik trigger list)
    /// </summary>
    public class MuStartStopMarkerCollection : System.Collections.CollectionBase
    {
        #region checks
        /// <summary>
        /// True as soon as any marker has a nonzero stop time. In that case CutVideo skips
        /// BuildMarkerTimes for the whole list.
        /// </summary>
        public bool HasStopTimes
        {
            get
            {
                bool ret = false;
                foreach(MuStartStopMarker m in this)
                {
                    ret = ret || (m.StopTimeTicks != 0);
                    if(ret == true)
                        break;
                }
                return ret;
            }
        }
        /// <summary>
        /// True if any marker's colour has no definition. The loop stops at the first such marker.
        /// </summary>
        public bool HasUndefinedMarkers(CynoVik.MuEventMarkerCollection markertypes)
        {
            bool undefmarkers = false;
            foreach(MuStartStopMarker m in this)
            {
                undefmarkers = undefmarkers || (false == markertypes.ContainsDefinition(m.MarkerColor));
                if(undefmarkers == true)
                    break;
            }
            return undefmarkers;
        }
        #endregion
        #region accessors
        public void Add(MuStartStopMarker marker)
        {
            this.List.Add(marker);
        }
        public void Remove(MuStartStopMarker marker)
        {
            this.List.Remove(marker);
        }
        #endregion
        #region indexers

        public MuStartStopMarker this[int index]
        {
            get
            {
                return (MuStartStopMarker)this.List[index];
            }
        }
        #endregion
        #region IO conversion routines
        /// <summary>
        /// StopTimeTicks is optional. Without it, every stop time stays 0, which later triggers
        /// BuildMarkerTimes.
        /// </summary>
        public static MuStartStopMarkerCollection FromDataTable(System.Data.DataTable dtMarkerlist)
        {
            if(!(dtMarkerlist.Columns.Contains("MarkerColor") && dtMarkerlist.Columns.Contains("StartTimeTicks")))
                throw new ArgumentException("Load marker list: data missing color or timecode values.");
            MuStartStopMarkerCollection ret = new MuStartStopMarkerCollection();
            bool hasStopTime = dtMarkerlist.Columns.Contains("StopTimeTicks");
            foreach(System.Data.DataRow r in dtMarkerlist.Rows)
            {
                // The cells must already be ColorBGR and Int64. The table does no conversion from
                // text.
                MuStartStopMarker m = new MuStartStopMarker((ColorBGR)r["MarkerColor"], (Int64)r["StartTimeTicks"], 0);
                if(hasStopTime)
                    m.StopTimeTicks = (Int64)r["StopTimeTicks"];
                ret.Add(m);
            }
            return ret;
        }
        /// <summary> Returns a datatable that contains the marker list (in the correct format, for IO usage)
        /// </summary>
        public System.Data.DataTable ToDataTable()
        {
            System.Data.DataTable dtMarkerlist = new System.Data.DataTable("StartStopMarkerList");
            dtMarkerlist.Columns.Add("MarkerColor", typeof(ColorBGR));
            dtMarkerlist.Columns.Add("StartTimeTicks", typeof(Int64));
            dtMarkerlist.Columns.Add("StopTimeTicks", typeof(Int64));

            foreach (MuStartStopMarker m in this)
                dtMarkerlist.Rows.Add(m.MarkerColor, m.StartTimeTicks, m.StopTimeTicks);
            return dtMarkerlist;
        }
        #endregion
        #region auxillary methods
        /** Returns a list that contains all markers that start at or after startticks and stop at or before endticks,
         * i.e. all markers within the specified interval.
         */
        public MuStartStopMarkerCollection GetSubInterval(Int64 startticks, Int64 endticks)
        {
            MuStartStopMarkerCollection ret = new MuStartStopMarkerCollection();
            foreach(MuStartStopMarker m in this)
            {
                // Only markers lying wholly inside the range are kept. A marker that crosses
                // either edge is left out; a start-only marker (stop 0) by its start.
                if(m.StartTimeTicks >= startticks && m.StartTimeTicks <= endticks && m.StopTimeTicks <= endticks)
                    ret.Add(m);
            }
            return ret;
        }
        /// <summary>Changes all markers in this list by an offset.</summary>
        /// <exception cref="ArgumentOutOfRangeException">If this operation produces invalid markers.</exception>
        public void ShiftTimecodes(Int64 offset)
        {
            // The markers are changed in place, but only after every one is checked, so a shift
            // that would make a time negative throws and leaves the list as it was. A stop of 0
            // means "no stop" and is not shifted.
            foreach (MuStartStopMarker m in this)
            {
                // This uses the non-short-circuit |, so both conditions are always evaluated.
                if (m.StartTimeTicks + offset < 0 | (m.StopTimeTicks != 0 && m.StopTimeTicks + offset < 0))
                    throw new ArgumentOutOfRangeException("Marker.Timecodes", "Marker start or stop timecode negative, invalid offset shift.");
            }
            foreach (MuStartStopMarker m in this)
            {
                m.StartTimeTicks += offset;
                if (m.StopTimeTicks != 0)
                    m.StopTimeTicks += offset;
            }
        }
        #endregion
    }
}
