/*
 * Unit tests for the MuCore marker rules and the marker collections. Times are written in seconds
 * and scaled by S. markers builds a collection from alternating colour and start pairs, and
 * definitions gives A a 2 s default duration and B none. The tests cover setting marker times from
 * the definitions, dropping undefined colours, taking sub-intervals and shifting times, and
 * turning markers into cut points.
 */
using System;
using CynoVik;
using Xunit;

namespace muEditor.Tests
{
    /// <summary>
    /// The marker rules that CutVideo rests on.
    /// </summary>
    public class MuCoreTests
    {
        const long S = MuCore.TICKS_ONE_SECOND;
        static readonly ColorBGR A = ColorBGR.From(10, 20, 30);
        static readonly ColorBGR B = ColorBGR.From(40, 50, 60);

        static MuEventMarkerCollection definitions()
        {
            MuEventMarkerCollection defs = new MuEventMarkerCollection();
            defs.Add(new MuEventMarker(A, "A", Guid.NewGuid(), System.Drawing.Color.Red, 48, 2 * S));
            defs.Add(new MuEventMarker(B, "B", Guid.NewGuid(), System.Drawing.Color.Green, 49, 0));
            return defs;
        }

        /// <summary>
        /// Starts must be written as double literals such as 1.0, because unboxing a boxed int as
        /// double throws InvalidCastException. No stop time is set here.
        /// </summary>
        static MuStartStopMarkerCollection markers(params object[] colorAndStartSeconds)
        {
            MuStartStopMarkerCollection list = new MuStartStopMarkerCollection();
            for (int i = 0; i < colorAndStartSeconds.Length; i += 2)
                list.Add(new MuStartStopMarker((ColorBGR)colorAndStartSeconds[i], (long)((double)colorAndStartSeconds[i + 1] * S)));
            return list;
        }

        [Fact]
        public void BuildMarkerTimes_AppliesDurations_CutsOverlaps_AndFusesSameType()
        {
            MuStartStopMarkerCollection list = markers(A, 1.0, A, 2.0, B, 10.0, A, 15.0, B, 30.0);
            MuCore.MuStartStopMarkerCollection_BuildMarkerTimes(ref list, definitions());

            // Five markers become four because the first two A markers fuse.
            Assert.Equal(4, list.Count);
            // The two A markers fuse into one from 1 s to 4 s.
            Assert.Equal(new[] { 1 * S, 4 * S }, new[] { list[0].StartTimeTicks, list[0].StopTimeTicks });
            // B has no duration: open-ended, cut back to one tick before the next marker.
            Assert.Equal(new[] { 10 * S, 15 * S - 1 }, new[] { list[1].StartTimeTicks, list[1].StopTimeTicks });
            // A at 15 s runs for its 2 s default duration to 17 s.
            Assert.Equal(17 * S, list[2].StopTimeTicks);
            // The last B is open-ended: about ten hours from its start.
            Assert.Equal(30 * S + MuCore.TICKS_ONE_MINUTE * 600, list[3].StopTimeTicks);
        }

        [Fact]
        public void BuildMarkerTimes_RefusesMarkersTooCloseOrSwapped()
        {
            // B starts before A, so the list is refused.
            MuStartStopMarkerCollection list = markers(A, 2.0, B, 1.0);
            Assert.Throws<ArgumentException>(() => MuCore.MuStartStopMarkerCollection_BuildMarkerTimes(ref list, definitions()));
        }

        [Fact]
        public void StartOnlyMarkers_StayInTheirInterval_AndAShiftChangesAllOrNothing()
        {
            MuStartStopMarkerCollection list = markers(B, 5.0, A, 1.0, A, 20.0);
            list[0].StopTimeTicks = 6 * S;
            // B from 5 to 6 s and A at 1 s lie within 0 to 10 s; A at 20 s does not.
            Assert.Equal(2, list.GetSubInterval(0, 10 * S).Count);

            // Moving A at 1 s back by 2 s would give −1 s, so the shift throws. B's unchanged
            // start shows that no marker was moved.
            Assert.Throws<ArgumentOutOfRangeException>(() => list.ShiftTimecodes(-2 * S));
            Assert.Equal(5 * S, list[0].StartTimeTicks);
            list.ShiftTimecodes(-S);
            // After a shift of −1 s, A's start reaches 0 while its stop is still 0, so the shift
            // gives a start-only marker no stop time.
            Assert.Equal(new[] { 4 * S, 5 * S, 0, 0 }, new[] { list[0].StartTimeTicks, list[0].StopTimeTicks, list[1].StartTimeTicks, list[1].StopTimeTicks });
        }

        [Fact]
        public void RemoveUndefined_DropsColoursWithoutDefinition()
        {
            MuStartStopMarkerCollection list = markers(ColorBGR.From(242, 242, 242), 0.0, A, 1.0, ColorBGR.From(1, 2, 3), 2.0);
            // The grey colour and 1,2,3 have no definition, and the returned count is the number
            // of markers removed.
            Assert.Equal(2, MuCore.MuStartStopMarkerCollection_RemoveUndefined(ref list, definitions()));
            Assert.Equal(A, list[0].MarkerColor);
        }

        [Fact]
        public void CutPoints_MergeWithinTheThreshold_SplitBeyondIt_AndStartNotBeforeZero()
        {
            MuStartStopMarkerCollection list = markers(A, 0.5, A, 12.0, A, 24.0, A, 40.0);
            list[0].StopTimeTicks = 10 * S;
            list[1].StopTimeTicks = 20 * S;
            list[2].StopTimeTicks = 30 * S;
            list[3].StopTimeTicks = 45 * S;
            // With one second of buffer on each side and a 2 s threshold, the markers become 0–11,
            // 11–21, 23–31 and 39–46 s. The first start, −0.5 s, is clamped to 0, and a gap of
            // exactly 2 s still merges.
            MuCutPointCollection cuts = MuCore.MuCutPointList_FromStartStopMarkerCollection(list, S, 2 * S, S);

            // Gaps after buffering: 0 s and 2 s merge, 8 s splits.
            Assert.Equal(2, cuts.Count);
            Assert.Equal(new[] { 0L, 31 * S }, new[] { cuts[0].StartTicks, cuts[0].StopTicks });
            Assert.Equal(new[] { 39 * S, 46 * S }, new[] { cuts[1].StartTicks, cuts[1].StopTicks });
            // An empty marker list is refused.
            Assert.Throws<ArgumentException>(() => MuCore.MuCutPointList_FromStartStopMarkerCollection(new MuStartStopMarkerCollection(), S, 2 * S, S));
        }
    }
}
