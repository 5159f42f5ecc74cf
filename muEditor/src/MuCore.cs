using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Diagnostics;
using System.Globalization; // for core culture info
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace CynoVik
{
    /// <summary>
    /// Holds the cutting job and the tick/second conversions. All times here are in .NET ticks,
    /// where 10,000,000 ticks make one second.
    /// </summary>
    public class MuCore
    {
        public const Int64 TICKS_ONE_SECOND = 10000000;
        public const Int64 TICKS_ONE_MINUTE = 600000000;
		/// <summary>
		/// A 365-day year in ticks, used as the upper bound in TicksToSecs and SecsToTicks.
		/// </summary>
		private const Int64 TICKS_ONE_YEAR = TICKS_ONE_MINUTE * 60 * 24 * 365;
        private const Int64 BUFF_BEFORE = 1 * TICKS_ONE_SECOND; // buffer before cut
        private const Int64 BUFF_AFTER = 1 * TICKS_ONE_SECOND; // buffer after cut
        /// <summary>
        /// Cuts whose gap, after buffering, is at most this many ticks are merged into one clip.
        /// For example, a gap of exactly 2 s still merges.
        /// </summary>
        private const Int64 THRESHOLD = 2 * TICKS_ONE_SECOND; // minimum separation between two merged cuts

        /// main job function: create cut from file_markers and file_video, with given path, outfilenames, following
        /// parameters
        /// <exception cref="System.ArgumentException">Thrown if buffer, threshold, or marker list incorrect.</exception>
        public static void CutVideo(string file_video, string file_markers, string outfilename,
            string path_media_out, string path_ticks_out,
            MuEventMarkerCollection markertypes,
            Int64 buffer_before = BUFF_BEFORE,
            Int64 ticks_threshold = THRESHOLD,
            Int64 buffer_after = BUFF_AFTER,
            bool overwrite = true)
        {
            // Only overwrite mode is supported. The ffmpeg call below always passes -y, which
            // overwrites existing output files.
            if(overwrite == false)
                throw new ArgumentException("Not implemented, currently only run with overwrite true.");
            // An empty output folder falls back to the folder of the video. A trailing backslash
            // is stripped because a backslash is appended again when each file name is built.
            if(String.IsNullOrEmpty(path_media_out) == true)
                path_media_out = Path.GetDirectoryName(file_video);
            else if(path_media_out.EndsWith("\\") == true)
                path_media_out = path_media_out.Substring(0, path_media_out.Length - 1);
            // The same rule applies to the marker output folder, which falls back to the folder of
            // the marker file.
            if(String.IsNullOrEmpty(path_ticks_out) == true)
                path_ticks_out = Path.GetDirectoryName(file_markers);
            else if(path_ticks_out.EndsWith("\\") == true)
                path_ticks_out = path_ticks_out.Substring(0, path_ticks_out.Length - 1);

            // first: cut marker file
            MuStartStopMarkerCollection mlist = MuHelper.LoadMarkerCollection(file_markers);
            // fix marker list timings
            if(mlist.HasUndefinedMarkers(markertypes) == true)
                MuStartStopMarkerCollection_RemoveUndefined(ref mlist, markertypes);
            // if marker definitions do not have built in default durations
            if(mlist.HasStopTimes == false)
                MuStartStopMarkerCollection_BuildMarkerTimes(ref mlist, markertypes);
            // Cut points are derived after undefined markers are removed and stop times are filled
            // in, because merging relies on StopTimeTicks. If the list is empty at this point, the
            // method throws ArgumentException.
            MuCutPointCollection cutpoints = MuCutPointList_FromStartStopMarkerCollection(mlist, buffer_before, ticks_threshold, buffer_after);
            // for each: build filename, execute ffmpeg
            for(int n = 0; n < cutpoints.Count; n++)
            {
                // num suffix "_01"
                string filenum = "_" + n.ToString("D2");
                // cut list:
                MuStartStopMarkerCollection cutlist = mlist.GetSubInterval(cutpoints[n].StartTicks, cutpoints[n].StopTicks);
                // Shifts the markers of this clip so that the clip start becomes tick 0. For
                // example, a marker at 23 s in a clip starting at 9 s is written as 14 s.
                cutlist.ShiftTimecodes(-1L * cutpoints[n].StartTicks);
                // The output name is the base name plus a two-digit index plus the extension of
                // the input marker file, e.g. out_00, out_01. From index 100 on, the index has
                // three digits.
                string file_ticks_out = path_ticks_out + "\\" + outfilename + filenum + Path.GetExtension(file_markers);
                MuHelper.SaveMarkerCollection(file_ticks_out, cutlist);

                // media file: ffmpeg gets this path as it is, so it is joined with the platform's
                // own separator.
                string file_media_out = Path.Combine(path_media_out, outfilename + filenum + Path.GetExtension(file_video));
                // exec
                Process p = new Process();
                // Resolved through the PATH, so ffmpeg has to be reachable from the working
                // environment.
                p.StartInfo.FileName = "ffmpeg";
                // -c copy avoids re-encoding. Seconds are formatted with the en-GB culture so the
                // decimal separator is always a dot, whatever the machine culture is.
                p.StartInfo.Arguments = "-y -i \"" + file_video + "\" -c copy " +
                    "-ss " + cutpoints[n].StartSeconds.ToString(CultureInfo.CreateSpecificCulture("en-GB")) +
                    " -t " + cutpoints[n].DurationSeconds.ToString(CultureInfo.CreateSpecificCulture("en-GB")) +
                    " \"" + file_media_out + "\"";
                // direct output
                p.StartInfo.RedirectStandardError = true;
                // UseShellExecute must be false for stream redirection to work.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                if (!p.Start())
                    throw new InvalidOperationException("Could not call ffmpeg. Please try again.");
                // ffmpeg writes its progress to stderr. The stream is read to its end so that
                // ffmpeg cannot block on a full pipe, and this also makes each cut finish before
                // the next one starts.
                StreamReader errorReader = p.StandardError;
                string line;
                while ((line = errorReader.ReadLine()) != null)
                    Console.WriteLine(line);
                // Close releases the process handle. It does not check ffmpeg's exit code, so a
                // failed cut goes unnoticed here apart from the echoed stderr lines.
                p.Close();
            }
        }

        /** remove undefined events from start stop marker list. Ideal for plotting, or overflow removal.
         * will not remove markers from list that are undefined, returns number of removed markers */
        public static int MuStartStopMarkerCollection_RemoveUndefined(ref MuStartStopMarkerCollection markerList, MuEventMarkerCollection markerDefs)
        {
            // Markers whose colour has no definition are removed in place. The return value is the
            // number of markers dropped.
            int nRemoved = 0;
            // The loop runs backwards so that RemoveAt does not shift indices that have not been
            // visited yet.
            for(int n = markerList.Count - 1; n >= 0; n--)
            {
                if(markerDefs.ContainsDefinition(markerList[n].MarkerColor) == false)
                {
                    markerList.RemoveAt(n);
                    nRemoved++;
                }
            }
            return nRemoved;
        }

        /** For start-stop marker lists: apply default duration on markers, fix the duration for the last marker if default
         * duration is not known
         * @throw error if start times are shorter spaced than stop times */
        public static void MuStartStopMarkerCollection_BuildMarkerTimes(ref MuStartStopMarkerCollection markerList,
            MuEventMarkerCollection markerDefs)
        {
            // about 10 hours - longer problems for machines?
            const long tenHours = MuCore.TICKS_ONE_MINUTE * 60 * 10;
            // Markers merged into their successor are collected first and removed after the loop,
            // because removing them inside the foreach would invalidate the enumerator.
            MuStartStopMarkerCollection delList = new MuStartStopMarkerCollection(); // helper to clean up markers
            MuStartStopMarker precedingMarker = null;
            foreach(MuStartStopMarker m in markerList)
            {
                // This relies on every marker having a definition, which CutVideo ensures by
                // removing undefined markers first. An undefined colour would return null here and
                // fail on the next line.
                MuEventMarker def = markerDefs[m.MarkerColor];
                // special case: 0 means end time to infinity (last record)
                if(def.DefaultDurationTicks == 0)
                    m.StopTimeTicks = m.StartTimeTicks + tenHours;
                else
                    m.StopTimeTicks = m.StartTimeTicks + def.DefaultDurationTicks;
                // fix if no current marker is set
                if(precedingMarker != null)
                {
                    // sanity check: only markers 1 tick apart max, also swapped times.
                    if(m.StartTimeTicks <= (precedingMarker.StartTimeTicks + 1))
                        throw new ArgumentException("Marker start times too close or swapped, please fix." +
                            "Each marker must be 1 tick or more long, i.e. next marker 2 ticks later minimum.");
                    // When the previous marker's stop time reaches into this marker, the previous
                    // one is cut back to end one tick before this one starts.
                    if(m.StartTimeTicks <= precedingMarker.StopTimeTicks)
                    {
                        // previous stop time overlaps with next start => fix or delete
                        precedingMarker.StopTimeTicks = m.StartTimeTicks - 1;
                        // if previous did not have default duration, but this one has: ignore that!
                        if(markerDefs[precedingMarker.MarkerColor] == def)
                        {
                            // Two consecutive markers of the same type are fused into one. This
                            // marker takes over the earlier start time, and the earlier marker is
                            // dropped.
                            m.StartTimeTicks = precedingMarker.StartTimeTicks;
                            delList.Add(precedingMarker);
                        }
                    }
                }
                // This depends on the list being in ascending start order, which the check above
                // enforces by throwing otherwise.
                precedingMarker = m;
            }
            // remove multiple occurences
            foreach(MuStartStopMarker m in delList)
                markerList.Remove(m);
        }

        /// <summary>
        /// Turns markers into buffered clip ranges and merges neighbouring ranges. For example,
        /// with a 1 s buffer and a 2 s threshold, markers at 10–20 s and 24–30 s give 9–21 s and
        /// 23–31 s. The gap is 2 s, so they merge into a single cut from 9 s to 31 s.
        /// </summary>
        public static MuCutPointCollection MuCutPointList_FromStartStopMarkerCollection(MuStartStopMarkerCollection markerList,
            long buffer_before, long threshold_between, long buffer_after)
        {
            if(markerList.Count == 0)
                throw new ArgumentException("Cutting marker list: empty marker list specified.");
            // first event:
            long csTicks = markerList[0].StartTimeTicks - buffer_before;
            // do not exceed bounds!
            if(csTicks < 0) csTicks = 0;
            // The end is not clamped to the video length, so ffmpeg simply stops at the end of the
            // file.
            long ceTicks = markerList[0].StopTimeTicks + buffer_after;
            MuCutPointCollection cutpoints = new MuCutPointCollection();
            MuCutPoint p = new MuCutPoint(csTicks, ceTicks);
            // come to the rest afterwards
            foreach(MuStartStopMarker m in markerList)
            {
                // The loop starts again at the first marker. Its gap to p is negative, so it
                // always merges, and the first iteration only resets p's stop time.
                csTicks = m.StartTimeTicks - buffer_before;
                if(csTicks < 0) csTicks = 0;
                ceTicks = m.StopTimeTicks + buffer_after;
                // just a little gap? => integrate event into previous cutpoint
                if((csTicks - p.StopTicks) <= threshold_between)
                    p.StopTicks = ceTicks;
                // otherwise: add new cutpoint to list
                else
                {
                    // The cut point is only stored once a large enough gap shows that it cannot
                    // grow any further.
                    cutpoints.Add(p);
                    p = new MuCutPoint(csTicks, ceTicks);
                }
            }
            // add the remainder as well
            cutpoints.Add(p);
            return cutpoints;
        }

        /// <summary>
        /// Converts ticks to seconds, with the magnitude limited to one year. For example,
        /// 15,000,000 ticks gives 1.5 s.
        /// </summary>
        public static Double TicksToSecs(Int64 ticks)
        {
            if(Math.Abs(ticks) > TICKS_ONE_YEAR)
                throw new ArgumentOutOfRangeException("Ticks", "More than a year is a bit long, don't you think? (Just making sure we don't get any overflows.)");
            return ((Double)ticks / TICKS_ONE_SECOND);
        }
        public static Int64 SecsToTicks(Double secondsfrac)
        {
            // The same one-year limit applies in seconds, about 31,536,000 s. The cast to Int64
            // truncates fractions smaller than one tick.
            if(Math.Abs(secondsfrac) > TicksToSecs(TICKS_ONE_YEAR))
                throw new ArgumentOutOfRangeException("Seconds", "More than a year is a bit long, don't you think? (Just making sure we don't get any overflows.)");
            return (Int64)(secondsfrac * TICKS_ONE_SECOND);
        }
    }
}
