using System;
using System.Globalization;

namespace MideFen.Library
{
    /// <summary>
    /// Date texts; a null date gives "". Formats use the current culture unless one is given.
    /// </summary>
    public static class DateExtension
    {
        public static string ConvertDateTimeToStringFormatDateTime(this DateTime? date, string format)
        {
            return date.HasValue ? date.Value.ToString(format) : "";
        }

        public static string ConvertDateTimeToStringFormatDateTimeObj(this DateTime date)
        {
            return date.ToString("dd/MM/yyyy HH:mm");
        }

        public static string ConvertDateToStringFormatDate(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("dd/MM/yyyy") : "";
        }

        /// <summary>
        /// culture is a culture or language name, e.g. "TH" gives th-TH month names.
        /// </summary>
        public static string ConvertDateTimeToString(this DateTime? date, string format, string culture)
        {
            return date.HasValue ? date.Value.ToString(format, CultureInfo.CreateSpecificCulture(culture)) : "";
        }

        public static string ConvertTimeToString(DateTime? time, string format)
        {
            return time.HasValue ? time.Value.ToString(format) : "";
        }

        /// <summary>
        /// How long ago date was, in Thai, e.g. "5 นาทีที่แล้ว" (5 minutes ago).
        /// </summary>
        public static string TimeAgo(this DateTime date)
        {
            TimeSpan span = DateTime.Now - date;
            if (span.TotalMinutes < 1)
                return "เมื่อสักครู่";
            if (span.TotalHours < 1)
                return (int)span.TotalMinutes + " นาทีที่แล้ว";
            if (span.TotalDays < 1)
                return (int)span.TotalHours + " ชั่วโมงที่แล้ว";
            if (span.TotalDays < 30)
                return (int)span.TotalDays + " วันที่แล้ว";
            if (span.TotalDays < 365)
                return (int)(span.TotalDays / 30) + " เดือนที่แล้ว";
            return (int)(span.TotalDays / 365) + " ปีที่แล้ว";
        }
    }
}
