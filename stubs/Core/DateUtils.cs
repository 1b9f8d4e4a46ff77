// Stand-in for the maker's Welririx.Core.DateUtils: calendar helpers.
using System;

namespace Welririx.Core
{
    public static class DateUtils
    {
        /// <summary>
        /// The calendar days of a span: the start day moved by offset days, and each of the
        /// following days, so a span whose whole-day count is days gives days + 1 dates. The
        /// flags and the user choose working calendars in the product; every day counts here.
        /// </summary>
        public static Result GetDays(out DateTime[] dates, DateTime start, int offset, int days, bool flag1, bool flag2, bool flag3, object user)
        {
            int count = Math.Max(days, 0) + 1;
            dates = new DateTime[count];
            for (int i = 0; i < count; i++)
                dates[i] = start.Date.AddDays(offset + i);
            return Result.Success;
        }
    }
}
