using System;
using System.Drawing;
using System.Runtime.InteropServices;   // DllImport
using System.Security;
using System.Windows.Forms;

// Pixel tracker class which provides a timed event when a given pixel location
//  on the screen changes colors.
// Note that this class does not provide its own GetPixel interface;
//  it requests the color via a ScreenSensor instead.
//


namespace CynoVik
{

	// PxTrackerEventArgs - event args to pass color with a color change event
	public class PxTrackerEventArgs : EventArgs {
		
		Color _pxcol;
		public Color PxColor {
			get {
				return _pxcol;
			}
		}
		
		Point _pxpos;
		public Point PxPoint {
			get {
				return _pxpos;
			}
		}

		public PxTrackerEventArgs(Color pxcol, Point pxpos)
		{
			this._pxcol = pxcol;
			this._pxpos = pxpos;
		}
	}




}
namespace CynoVik {
	public class PixelTracker
	{
		/// <summary>
		/// Requested interval; the actual rate is measured per tick and can be lower because the
		/// timer is stopped during work.
		/// </summary>
		private const int _tickmillis = 10;

		private System.Timers.Timer timer;

		private Point _pxpos;
		private Color _prevcol;

		private System.DateTime lasttick;
		private double avgFPS;
		private int lastFPSslot;
		public double CurrentFPS {
			get {
				return avgFPS;
			}
		}

		public Color CurrentColor {
			get {
				return _prevcol;
			}
		}


		//Private vars
		private double[] lastFPSs = new double[30];
		
		//Events you can catch.
		public event EventHandler<PxTrackerEventArgs> PixelColorChanged;


		private ScreenSensor sensor;

		private bool isRunning;


		public PixelTracker()
			: this(Point.Empty)
		{ }


		public PixelTracker(Point pixelOnScreen)
		{
			sensor = new ScreenSensor(pixelOnScreen);

			_pxpos = pixelOnScreen;
			_prevcol = Color.Empty;

			timer = new System.Timers.Timer(_tickmillis);
			timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timerTick);
		}


		private void initFirstTick()
		{
			// Seeds the previous color, so the first tick only fires a change event if the pixel
			// differs from the color at start.
			_prevcol = sensor.GetPixel();
			this.lasttick = DateTime.UtcNow;
		}


		//Tidy up the mess.
		public void Close(){
			this.StopWhenReady();
		}


		public void Run(){
			if (isRunning)
				return;

			// Must run before the timer is enabled so the first duration and color comparison have
			// a baseline.
			initFirstTick();

			this.isRunning = true;
			this.timer.Enabled = true;
		}


		public void StopWhenReady(){
			this.timer.Enabled = false;
			this.isRunning = false;
		}



		//Class API ^^^

		private void OnPixelColorChanged(PxTrackerEventArgs e)
		{
			EventHandler<PxTrackerEventArgs> handler = PixelColorChanged;
			if (handler != null)
				handler(this, e);
		}


		private void timerTick(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The timer is off while a tick runs, so ticks never overlap on the thread pool; it is
			// re-enabled at the end only while the tracker is running, so a StopWhenReady during a
			// tick holds.
			this.timer.Enabled = false;

			DateTime now = DateTime.UtcNow;
			TimeSpan dur = now - this.lasttick;
			this.lasttick = now;

			Color currcol = Color.Empty;			//ok lets see if we actually get colors.
			try {
				currcol = this.sensor.GetPixel();
			} catch(Exception) {
				// The handler runs on a timer thread, not the UI thread; the tick ends here, with
				// no color change and the timer left off.
				MessageBox.Show("PixelTracker: Critical internal error, maybe system entered standby? Exiting.");
				Application.Exit();
				return;
			}

			// Color equality also compares name and known-color state, so the same ARGB from
			// another source can count as a change.
			if (!this._prevcol.Equals(currcol)) {	//PLEASE DON'T USE == FOR CHECK!!
				this._prevcol = currcol;
				MuPerformance.Log("\n===>PxTrack\tColorChange", 0L, CurrentFPS.ToString());
				this.OnPixelColorChanged(new PxTrackerEventArgs(currcol, this._pxpos));
			}

			//FPS measurement.
			double thisFPS = MuCore.TICKS_ONE_SECOND / (double)dur.Ticks;
			this.lastFPSs[lastFPSslot] = thisFPS;
			this.lastFPSslot++;
			if (this.lastFPSslot >= this.lastFPSs.Length) {
				this.lastFPSslot = 0;
			}

			double sumFPS = 0;
			int avgn = 0;
			for (int i = 0; i < this.lastFPSs.Length;i++ ) {
				double lf = this.lastFPSs[i];
				// Slots that are still 0 are unfilled and excluded, so the average is valid before
				// all 30 slots are written.
				if(lf != 0) {
					sumFPS += lf;
					avgn++;
				}
			}
			sumFPS /= avgn;
			this.avgFPS = sumFPS;

			//loop
			if (this.isRunning)
				this.timer.Enabled = true;
		}

	}
}
