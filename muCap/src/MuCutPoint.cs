using System;

namespace CynoVik
{

	/// This class represents a movie cut point derived from visual sources, e.g., a
	/// video editor. It stores millisecond values as shown there and allows
	/// to retrieve the equivalent TimeSpan ticks that match the editor's millisecond
	/// precision.
	public class MuCutPoint
	{

		private long _startticks;
		/// <summary>Value is set by TimeSpan for you.</summary>
		public long StartTicks {
			get {
				return this._startticks;
			}
			set {
				this._startticks = value;
			}
		}

		private long _stopticks;
		/// <summary>Value is set by TimeSpan for you.</summary>
		public long StopTicks {
			get {
				return this._stopticks;
			}
			set {
				this._stopticks = value;
			}
		}

		// -------------------
		// Conversions Ticks <-> Milliseconds

		/// <summary>Seconds as decimal. Format "x.xxx" conversion ignores ticks after millisecond precision.</summary>
		public double StartSeconds {
			get {
				return TimeSpan.FromTicks(_startticks).TotalSeconds;
			}
			set {
				_startticks = TimeSpan.FromSeconds(value).Ticks;
			}
		}

		/// <summary>Seconds as decimal. Format "x.xxx" conversion ignores ticks after millisecond precision.</summary>
		public double StopSeconds {
			get {
				return TimeSpan.FromTicks(_stopticks).TotalSeconds;
			}
			set {
				_stopticks = TimeSpan.FromSeconds(value).Ticks;
			}
		}

		/// <summary>Seconds as decimal. Format "x.xxx" conversion ignores ticks after millisecond precision.</summary>
		public double DurationSeconds {
			get {
				return TimeSpan.FromTicks(_stopticks - _startticks).TotalSeconds;
			}
			set {
				// Keeps the start fixed and moves the stop; a value of 2.5 with start at 10 s
				// gives a stop at 12.5 s, or 125000000 ticks.
				_stopticks = _startticks + TimeSpan.FromSeconds(value).Ticks;
			}
		}

		/// <summary>Offset between Start and Stop Time</summary>
		public long DurationTicks {
			get {
				return _stopticks - _startticks;
			}
			set {
				_stopticks = _startticks + value;
			}
		}

		/// <summary>Define the new MuCutPoint in ticks. "In" is the actual inpoint, not the frame before it, it's the frame to start with.</summary>
		public MuCutPoint(long startticks, long stopticks)
		{
			// No range check here: stop may lie before start, which makes both duration properties
			// negative.
			this._startticks = startticks;
			this._stopticks = stopticks;
		}

		/// <summary>Define the new MuCutPoint in seconds.</summary>
		public MuCutPoint(double startseconds, double stopseconds)
		{
			// TimeSpan.FromSeconds rounds to whole milliseconds, so 1.2345 s becomes 12350000
			// ticks, not 12345000.
			this._startticks = TimeSpan.FromSeconds(startseconds).Ticks;
			this._stopticks = TimeSpan.FromSeconds(stopseconds).Ticks;
		}

		public override string ToString()
		{
			return "[" + _startticks + "," + _stopticks + "]";
		}

		/// <summary>
		/// Shared mutable instance: setting its ticks changes it for every user of Empty.
		/// </summary>
		public static MuCutPoint Empty = new MuCutPoint(0L, 0L);

	}
}
