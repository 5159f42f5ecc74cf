/*
 * Checks two marker classes without any window. A definition list is saved to a temporary file and
 * loaded again, and a start/stop list is filtered by interval and shifted.
 */
using System;
using System.Drawing;
using System.IO;
using CynoVik;
using Xunit;

namespace muCap.Tests
{
    /// <summary>
    /// muCap's own copies of the marker classes: definitions as read from the file, and recorded
    /// markers in an interval.
    /// </summary>
    public class MarkerTests
    {
        const long S = MuCore.TICKS_ONE_SECOND;
        static readonly ColorBGR A = ColorBGR.From(10, 20, 30);

        [Fact]
        public void Definitions_WithAnUnsetTriggerKey_SaveAndLoadAgain()
        {
            MuEventMarkerCollection defs = new MuEventMarkerCollection();
            defs.Add(new MuEventMarker(A, "Stimulus A", Guid.NewGuid(), Color.Red));
            string file = Path.GetTempFileName();
            try
            {
                MuHelper.SaveMarkerTypes(file, defs);
                MuEventMarkerCollection loaded = MuHelper.LoadMarkerTypes(file);
                Assert.Equal("Stimulus A", loaded.GetMarkerText(A));
                // An unset trigger key comes back as 0.
                Assert.Equal(0, loaded[0].TriggerKey);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void StartOnlyMarkers_StayInTheirInterval_AndAShiftChangesAllOrNothing()
        {
            MuStartStopMarkerCollection list = new MuStartStopMarkerCollection();
            list.Add(new MuStartStopMarker(A, 5 * S, 6 * S));
            list.Add(new MuStartStopMarker(A, 1 * S));
            list.Add(new MuStartStopMarker(A, 20 * S));
            // The 5–6 s marker and the start-only 1 s marker lie within 0–10 s, but the 20 s start
            // lies outside, so two remain.
            Assert.Equal(2, list.GetSubInterval(0, 10 * S).Count);

            // 1 s − 2 s is negative, so the shift throws before any marker changes.
            Assert.Throws<ArgumentOutOfRangeException>(() => list.ShiftTimecodes(-2 * S));
            Assert.Equal(5 * S, list[0].StartTimeTicks);
            // A shift of −1 s turns 5 s into 4 s and 6 s into 5 s. The start-only marker goes from
            // 1 s to 0, which is allowed, and its stop of 0 stays 0.
            list.ShiftTimecodes(-S);
            Assert.Equal(new[] { 4 * S, 5 * S, 0, 0 }, new[] { list[0].StartTimeTicks, list[0].StopTimeTicks, list[1].StartTimeTicks, list[1].StopTimeTicks });
        }
    }
}
