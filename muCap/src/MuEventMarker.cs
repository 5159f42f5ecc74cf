using System;
using System.Drawing;

namespace CynoVik
{
	/// <summary>Defines one type of marker to be drawn into video files.</summary>
	public class MuEventMarker
	{

		/// <summary>The unique color to identify this type of marker</summary>
		public ColorBGR MarkerColor
		{
			get
			{
				return _markerColor;
			}
			set
			{
				_markerColor = value;
			}
		}
		private ColorBGR _markerColor = Color.Empty;

		/// <summary>The unique, human readable name of this type of marker</summary>
		public string UniqueName
		{
			get
			{
				return _UniqueName;
			}
			set
			{
				_UniqueName = value;
			}
		}
		private string _UniqueName = "";

		/// <summary>A unique 128bit ID to be associated with this marker, e.g., in log files.</summary>
		public Guid UniqueID
		{
			get
			{
				return _UniqueID;
			}
			set
			{
				_UniqueID = value;
			}
		}
		private Guid _UniqueID = Guid.Empty;



		/// <summary>The color used to display this marker type in user interfaces, e.g., a timeline control (see non-BGR Color class). By convention, BGR values are used!</summary>
		public ColorBGR DisplayColor
		{
			get
			{
				return _displayColor;
			}
			set
			{
				_displayColor = value;
			}
		}
		private ColorBGR _displayColor = Color.Empty;

		/// <summary>Key code to trigger this marker type. Has to be a number > 31 for compatibility with FaceReader utilities (=ASCII range).</summary>
		public int TriggerKey
		{
			get
			{
				return _TriggerKey;
			}
			set
			{
				// The setter rejects keys below 48, but the complete constructor assigns the field
				// directly, so a key of 0 can still reach a marker that way.
				if (value < 48)
				{
					//FaceReader needs them above 31, controllers under 65xx, that's a save barrier for all.
					throw new ArgumentOutOfRangeException("TriggerKey", "Has to be >= 48 for FaceReader (equals ASCII key codes if you're interested).");
				}
				_TriggerKey = value;
			}
		}
		private int _TriggerKey;

		/// <summary>The duration of this type of event. When 0, the marker is a single moment in time. In ticks = millisecond precision.</summary>
		public long DefaultDurationTicks;

		/// <summary>The duration of this type of event in seconds. When 0, the marker is a single moment in time. Conversion in ticks = millisecond precision.</summary>
		public double DefaultDuration {
			get
			{
				// Both conversions go through MuCore, so the precision depends on those helpers
				// rather than on this class.
				return MuCore.TicksToSecs(DefaultDurationTicks);
			}
			set
			{
				DefaultDurationTicks = MuCore.SecsToTicks(value);
			}
		}


		public MuEventMarker()
		{
		}


		public MuEventMarker(ColorBGR markerColor, string uniqueName = "")
		{
			this._markerColor = markerColor;
			this._UniqueName = uniqueName;
		}


		/// <summary>Complete constructor - Dangerous!! Ensure uniqueness of IDs and markercolors yourself (e.g., guid.newID() for the ID).</summary>
		public MuEventMarker(ColorBGR markerColor, string uniqueName, Guid uniqueID, Color dispCol, int triggerKey = 0, long defaultDurationTicks = 0L)
		{
			this._markerColor = markerColor;
			this._UniqueName = uniqueName;
			this._UniqueID = uniqueID;
			this._displayColor = dispCol;
			// Bypasses the TriggerKey setter check, which lets CreateNew without autofill store 0.
			this._TriggerKey = triggerKey;
			this.DefaultDurationTicks = defaultDurationTicks;
		}


		public override string ToString()
		{
			// Produces "BGR,UniqueName"; a name containing a comma makes the line ambiguous.
			return _markerColor.ToString() + "," + _UniqueName; //That's the typical CSV-friendly layout. (BGR,UniqueName)
		}

	}
}
