using System;
using System.Collections;
using System.Data;

namespace CynoVik
{
	/// <summary>Holds a list of markers, typically one start/stop type (e.g., PsychoPy stim on/off)</summary>
	public class MuStartStopMarkerCollection : CollectionBase
	{

		/// <summary>Does this marker coll have stop times (true) or is it just a list of event starts (false)?</summary>
		public bool HasStopTimes {
			get {
				bool hasStops = false;
				foreach (MuStartStopMarker m in this) {
					// A stop of 0 means "no stop", so a marker that really ends at tick 0 is
					// treated as a start-only event.
					hasStops = hasStops || m.StopTimeTicks != 0;
					if (hasStops)
						break;
				}
				return hasStops;
			}
		}

		/// <summary>Will check the current list of markers against the definitions loaded from a file. Returns true if one marker found with unknown color.</summary>
		public bool HasUndefinedMarkers(MuEventMarkerCollection markertypes)
		{
			bool hasUndef = false;
			foreach (MuStartStopMarker m in this) {
				hasUndef = hasUndef || (!markertypes.ContainsDefinition(m.MarkerColor));
				if (hasUndef)
					break;
			}
		return hasUndef;
		}

		/// <summary>Add new simple marker</summary>
		public void Add(MuStartStopMarker marker)
		{
			this.List.Add(marker);
		}

		/// <summary>Removes a marker, e.g., needed for post reduction working on a marker coll.</summary>
		public void Remove(MuStartStopMarker marker)
		{
			this.List.Remove(marker);
		}

		/// <summary>Read access for interating over markers</summary>
		public MuStartStopMarker this[int index] {
			get {
				return (MuStartStopMarker)this.List[index];
			}
		}

		/// <summary>Builds collection from DataTable (e.g., existing log files)</summary>
		public static MuStartStopMarkerCollection FromDataTable(DataTable dtMarkerlist)
		{
			//assert required fields
			if (!dtMarkerlist.Columns.Contains("MarkerColor") || !dtMarkerlist.Columns.Contains("StartTimeTicks"))
			{
				throw new ArgumentException("Load marker list: data missing color or timecode values.");
			}

			MuStartStopMarkerCollection msm = new MuStartStopMarkerCollection();

			bool hasStopTime = dtMarkerlist.Columns.Contains("StopTimeTicks");

			MuStartStopMarker m;
			foreach (DataRow r in dtMarkerlist.Rows)
			{
				// The stop stays 0 when the column is absent, which HasStopTimes reads as no stop
				// times.
				m = new MuStartStopMarker((ColorBGR)r["MarkerColor"], (long)r["StartTimeTicks"], 0 /* no stop */);

				if (hasStopTime)
					m.StopTimeTicks = (long)r["StopTimeTicks"];

				msm.Add(m);
			}
			return msm;
		}


		/// <summary>Returns this collection in DataTable form for easy storage.</summary>
		public DataTable ToDataTable()
		{
			DataTable dt = new DataTable("StartStopMarkerList");

			dt.Columns.Add("MarkerColor", typeof(ColorBGR));
			dt.Columns.Add("StartTimeTicks", typeof(long));
			dt.Columns.Add("StopTimeTicks", typeof(long));

			foreach (MuStartStopMarker m in this)
			{
				dt.Rows.Add(m.MarkerColor, m.StartTimeTicks, m.StopTimeTicks);
			}
			return dt;
		}


		/// <summary>Returns a sub collection in a given time interval.</summary>
		/// <param name="startticks"></param>
		/// <param name="endticks"></param>
		/// <returns></returns>
		public MuStartStopMarkerCollection GetSubInterval(long startticks, long endticks)
		{
			MuStartStopMarkerCollection mcoll = new MuStartStopMarkerCollection();

			foreach(MuStartStopMarker m in this) {
				// For start-only markers the stop is 0, so the start is held to both bounds.
				if(m.StartTimeTicks >= startticks && m.StartTimeTicks <= endticks && m.StopTimeTicks <= endticks) {
					mcoll.Add(m);
				}
			}
			return mcoll;

		}


		/// <summary>Shifts all markers in the collections by an offset in time, e.g., to align with sample point indexes in cutted eye/event data.</summary>
		/// <param name="offset">Shift by how many ticks?</param>
		public void ShiftTimecodes(long offset)
		{
			// Every marker is checked before any is shifted, so an invalid offset leaves the
			// collection as it was. A stop of 0 means "no stop" and is not shifted.
			foreach (MuStartStopMarker m in this) {
				// The non-short-circuit | still only compares two longs, so it behaves like ||.
				if(m.StartTimeTicks + offset < 0 | (m.StopTimeTicks != 0 && m.StopTimeTicks + offset < 0)) {
					throw new ArgumentOutOfRangeException("Marker.Timecodes", "Marker start or stop timecode negative, invalid offset shift.");
				}
			}
			foreach (MuStartStopMarker m in this) {
				m.StartTimeTicks += offset;
				if (m.StopTimeTicks != 0)
					m.StopTimeTicks += offset;
			}
		}


	}
}
