using System;
using System.Drawing;

namespace CynoVik
{
	/// <summary>Defines one start/stop analysis marker as in simulation logs.</summary>
	public class MuStartStopMarker
	{
		/// <summary>Color (e.g., BGR of a Controler trigger source) of the marker, defines what it means!</summary>
		public ColorBGR MarkerColor { set; get; }

		/// <summary>Timecode in ticks where the marker denotes a start boundary</summary>
		public long StartTimeTicks { get; set; }

		/// <summary>Timecode in ticks where the marker denotes a stop boundary</summary>
		public long StopTimeTicks { get; set; }

		/// <summary>Indicates, for REF markers, at which offset into the movie they have been, e.g., trigger event, startframe.</summary>
		public TimeSpan REF_RecordingTime { get; set; }

		/// <summary>Indicates, for REF markers, the loaded external check-name associated with this marker.</summary>
		public string REF_MarkerName { get; set; }

		public MuStartStopMarker()
		{
			// Empty color means an unset marker, which never matches a valid definition unless one
			// uses the same value.
			this.MarkerColor = System.Drawing.Color.Empty;
			this.REF_RecordingTime = TimeSpan.Zero;
			this.REF_MarkerName = "";
		}

		/// <summary>New marker object with color code and optionally start and stop in ticks. Make sure that color is unique but not conflicting with other definitions. Use ColorBGR encoding to be compatible with most tools.</summary>
		public MuStartStopMarker(ColorBGR markerColor, long starttimeticks = 0L, long stoptimeticks = 0L) : this()
		{
			this.MarkerColor = markerColor;
			this.StartTimeTicks = starttimeticks;
			this.StopTimeTicks = stoptimeticks;
		}

		/// <summary>
		/// New marker object with color code and optionally start and stop in ticks. Make sure that color is unique but not conflicting with other definitions. Use ColorBGR encoding to be compatible with most
		/// tools.
		/// </summary>
		public MuStartStopMarker(ColorBGR markerColor, long starttimeticks, long stoptimeticks, string refName, TimeSpan refRecordingTime) : this()
		{
			this.MarkerColor = markerColor;
			this.REF_RecordingTime = refRecordingTime;
			this.StartTimeTicks = starttimeticks;
			this.StopTimeTicks = stoptimeticks;
			this.REF_MarkerName = refName;
		}

		public override string ToString()
		{
			// Comma layout like MuEventMarker.ToString; the REF fields are not included.
			return MarkerColor.ToString() + "," + StartTimeTicks.ToString() + "," + StopTimeTicks.ToString();
		}
	}
}
