// Stand-in for the maker's Welririx.Resources availability window (EmployeeAvailabilityPopupApplet),
// opened with "Action=Add&EmployeeID='E1'" or "Action=Edit&Key='71'". It is not rebuilt: the shell
// shows it as another module's window, and the values the user answers with are what he typed in
// it (DAY BEGIN END [EFFECTIVE [EXPIRE]], DAY 0 = Sunday .. 6 or a day name, times HH:mm). The
// window saves the shift and hands it back, as the caller's callback reads it.
using System;
using System.Globalization;
using Welririx.Core;

namespace Welririx.Resources
{
    public static class EmployeeAvailabilityPopupApplet
    {
        /// <summary>Saves the typed shift; answer is the saved IAvailability (nothing when no values
        /// were typed: the window was closed). Returns why not, or null.</summary>
        public static string Answer(object[] args, string[] values, out object[] answer)
        {
            answer = new object[0];
            if (values.Length == 0) return null;
            string query = args.Length > 0 ? Convert.ToString(args[0]) : "";
            if (values.Length < 3) return "type DAY BEGIN END [EFFECTIVE [EXPIRE]]";

            var availability = new Availability();
            string key = QueryValue(query, "Key");
            if (key != null)
            {
                availability.ResourceAvailabilityKey = Converter.CastToInt(key);
                if (!availability.Load().IsSuccess || !availability.IsLoaded) return "no availability " + key;
            }
            else
            {
                availability.Employee.EmployeeID = QueryValue(query, "EmployeeID") ?? "";
                availability.AlternatingWeekString = "All";
                availability.EffectiveDate = DateTime.Today;
            }

            int day;
            DayOfWeek named;
            if (int.TryParse(values[0], out day) && day >= 0 && day <= 6) availability.DayOfWeek = day;
            else if (Enum.TryParse(values[0], true, out named)) availability.DayOfWeek = (int)named;
            else return "no day " + values[0];
            DateTime begin, end;
            if (!DateTime.TryParseExact(values[1], "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out begin)
                || !DateTime.TryParseExact(values[2], "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
                return "times are typed HH:mm";
            if (end <= begin) return "the shift must end after it begins";
            availability.ShiftBeginTime = new DateTime(2000, 1, 1) + begin.TimeOfDay;
            availability.ShiftEndTime = new DateTime(2000, 1, 1) + end.TimeOfDay;
            if (values.Length > 3) availability.EffectiveDate = DateTime.Parse(values[3]);
            if (values.Length > 4) availability.ExpireDate = DateTime.Parse(values[4]);

            Result written = availability.InTransaction(key != null ? (Func<Result>)availability.Update : availability.Add);
            if (!written.IsSuccess) return written.Description;
            answer = new object[] { availability };
            return null;
        }

        /// <summary>The value of name in "A=x&amp;Name='v'", without its quotes; null when absent.</summary>
        static string QueryValue(string query, string name)
        {
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return pair.Substring(eq + 1).Trim().Trim('\'');
            }
            return null;
        }
    }
}
