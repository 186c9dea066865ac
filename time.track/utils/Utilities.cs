using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace time.track.utils
{
    /// <summary>
    /// Conversions shared by the logic and the data layer.
    /// </summary>
    public static class Utilities
    {
        public static string DateTimeToString(DateTime date, string format)
        {
            return date.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The last second of the day of the given date.
        /// </summary>
        public static DateTime GetEndDay(DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// The column's values as a list of quoted ids, e.g. "'a','b'".
        /// </summary>
        public static string ConvertDataTableToListString(DataTable table, string column)
        {
            return string.Join(",", table.Rows.Cast<DataRow>().Select(row => $"'{row[column]}'"));
        }

        /// <summary>
        /// A comma-separated list of ids in the quoted form "'a','b'", quotes added where missing.
        /// </summary>
        public static string CheckGuidStartAndEndChars(string ids)
        {
            return string.Join(",", SplitIdList(ids).Where(id => id.Length > 0).Select(id => $"'{id}'"));
        }

        /// <summary>
        /// The ids of a comma-separated list in which each id may be quoted.
        /// </summary>
        public static List<string> SplitIdList(string listIds)
        {
            return (listIds ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => id.Trim(' ', '\''))
                .ToList();
        }

        /// <summary>
        /// The value as a double, or the default for null, DBNull or text that is no number.
        /// </summary>
        public static double GetDouble(object value, double defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                return defaultValue;
            }
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double result) ? result : defaultValue;
        }
    }
}
