/*
 * Keeps a video cut as start and stop tick counts, plus a typed list of cuts; the seconds and
 * duration properties convert through TimeSpan, where ten million ticks make one second.
 */
using System;
using System.Collections.Generic;

namespace CynoVik
{
    /// <summary>
    /// Add and the indexer cast to and from MuCutPoint over CollectionBase's untyped list; Count
    /// and RemoveAt come from the base class.
    /// </summary>
    public class MuCutPointCollection : System.Collections.CollectionBase
    {
        public void Add(MuCutPoint cutpoint)
        {
            this.List.Add(cutpoint);
        }

        public MuCutPoint this[int index]
        {
            get
            {
                return (MuCutPoint)this.List[index];
            }
        }
    }
    /** Cutpoint data, only used internally to cut video files.
     * Currently all internal values in ticks, as FFMPEG outputs b seconds */
    public class MuCutPoint
    {
        #region members private
        Int64 _startticks = 0;
        Int64 _stopticks = 0;
        #endregion
        #region members public
        public Int64 StartTicks
        {
            get { return _startticks; }
            set { _startticks = value; }
        }
        public Int64 StopTicks
        {
            get { return _stopticks; }
            set { _stopticks = value; }
        }
        /// <summary>
        /// For example, 15,000,000 ticks reads as 1.5 seconds.
        /// </summary>
        public Double StartSeconds
        {
            get { return TimeSpan.FromTicks(_startticks).TotalSeconds; }
            set { _startticks = TimeSpan.FromSeconds(value).Ticks; }
        }
        public Double StopSeconds
        {
            get { return TimeSpan.FromTicks(_stopticks).TotalSeconds; }
            set { _stopticks = TimeSpan.FromSeconds(value).Ticks; }
        }
        /// <summary>
        /// Both duration setters move only the stop and keep the start; nothing checks that stop
        /// follows start, so a duration can come out negative.
        /// </summary>
        public Double DurationSeconds
        {
            get { return TimeSpan.FromTicks(_stopticks - _startticks).TotalSeconds; }
            set { _stopticks = (_startticks + TimeSpan.FromSeconds(value).Ticks); }
        }
        public Int64 DurationTicks
        {
            get { return (_stopticks - _startticks); }
            set { _stopticks = _startticks + value; }
        }
        #endregion
        #region constructors
        /// <summary>
        /// Stores the ticks as given, with no ordering or sign checks.
        /// </summary>
        public MuCutPoint(Int64 startticks, Int64 stopticks)
        {
            _startticks = startticks;
            _stopticks = stopticks;
        }
        public MuCutPoint(Double startseconds, Double stopseconds)
        {
            _startticks = TimeSpan.FromSeconds(startseconds).Ticks;
            _stopticks = TimeSpan.FromSeconds(stopseconds).Ticks;
        }
        public override string ToString()
        {
            return "[" + _startticks + "," + _stopticks + "]";
        }
        public static MuCutPoint Empty = new MuCutPoint(0, 0);
        #endregion
    }
}
