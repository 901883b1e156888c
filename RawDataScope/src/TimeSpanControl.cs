using System;
using System.Windows.Forms;

namespace RawDataScope
{
    /// <summary>
    /// Shows a time span (the cursor position) as text; no time shows nothing.
    /// </summary>
    internal class TimeSpanControl : Label
    {
        private TimeSpan? _time;

        public TimeSpan? Time
        {
            get { return _time; }
            set
            {
                _time = value;
                Text = value.HasValue ? ToString(value.Value) : string.Empty;
            }
        }

        public TimeSpanControl()
        {
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Formats a time span as hh:mm:ss.fff; hours may exceed 24.
        /// </summary>
        public static string ToString(TimeSpan time)
        {
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)time.TotalHours, time.Minutes, time.Seconds, time.Milliseconds);
        }
    }
}
