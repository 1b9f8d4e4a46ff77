// The Resources Manager's own charge splitting for the cost applets: a labour or equipment charge
// that spans several days is recorded as one piece per day, each piece keeping the typed clock
// times, and the hours or quantity are prorated over the pieces.
using System;
using Welririx.Core;

namespace Welririx.ResourcesManager
{
    /// <summary>Passed through to the AddUsageRecord callback; the callers keep their data elsewhere.</summary>
    public class ResourceUsageParams
    {
    }

    public static class ResourceUsageUtils
    {
        /// <summary>
        /// Records one piece of a charge: its start and end, the number of pieces to prorate over
        /// (0 = a single piece, keep the whole amount) and this piece's share in percent.
        /// </summary>
        public delegate Result AddUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams parameters);

        /// <summary>
        /// Splits the charge from fromDateTime to toDateTime (the component's dates rangeStart and
        /// rangeEnd with the typed clock times) into one piece per day and hands each piece to
        /// addRecord. Each piece runs on its own day from the start clock time to the end clock
        /// time (to the next day when the end time is not after the start time, an overnight
        /// shift). A charge of one piece is handed on whole with days 0. The first failure stops
        /// the split and is returned, so that the caller rolls back. The split needs neither the
        /// range nor the user the callers also pass.
        /// </summary>
        public static Result ResourceUsageDateAndTimeCosting(DateTime rangeStart, DateTime rangeEnd, DateTime fromDateTime, DateTime toDateTime,
            ResourceUsageParams parameters, AddUsageRecord addRecord, object user)
        {
            if (addRecord == null)
                return new Result(-1, ResultSeverity.Error, "No usage record callback.");
            if (parameters == null) parameters = new ResourceUsageParams();

            TimeSpan startTime = fromDateTime.TimeOfDay;
            TimeSpan endTime = toDateTime.TimeOfDay;
            bool overnight = endTime <= startTime;
            int pieces = (toDateTime.Date - fromDateTime.Date).Days + (overnight ? 0 : 1);
            if (pieces <= 1)
                return addRecord(fromDateTime, toDateTime, 0, 100, parameters);

            // Every piece runs the same clock times, so each takes an equal share.
            Result result = Result.Success;
            for (int i = 0; i < pieces; i++)
            {
                DateTime day = fromDateTime.Date.AddDays(i);
                DateTime end = (overnight ? day.AddDays(1) : day) + endTime;
                result += addRecord(day + startTime, end, pieces, 100.0 / pieces, parameters);
                if (!result.IsSuccess) break;
            }
            return result;
        }

        /// <summary>
        /// One piece's share of a total: total × percentageHours / 100; the whole total when
        /// there is nothing to prorate over (days 0).
        /// </summary>
        public static Result CalculateUsagePercentage(double total, double days, double percentageHours, ref double result)
        {
            if (days <= 0)
            {
                result = total;
                return Result.Success;
            }
            if (percentageHours < 0 || percentageHours > 100)
                return new Result(-1, ResultSeverity.Error, "The usage percentage must lie between 0 and 100.");
            result = Math.Round(total * percentageHours / 100.0, 2);
            return Result.Success;
        }
    }
}
