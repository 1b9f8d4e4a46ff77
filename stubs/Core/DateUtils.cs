// Stand-in for the maker's Welririx.Core.DateUtils: calendar helpers.
using System;

namespace Welririx.Core
{
    public static class DateUtils
    {
        /// <summary>
        /// The days dates from the start day moved by offset days (the caller counts the end day
        /// in: leave from the 3rd to the 5th asks for 3). The flags and the user choose working
        /// calendars in the product; every day counts here.
        /// </summary>
        public static Result GetDays(out DateTime[] dates, DateTime start, int offset, int days, bool flag1, bool flag2, bool flag3, object user)
        {
            int count = Math.Max(days, 0);
            dates = new DateTime[count];
            for (int i = 0; i < count; i++)
                dates[i] = start.Date.AddDays(offset + i);
            return Result.Success;
        }
    }
}
