// The Resources Manager's own employee pools: pool types (PoolEmployeeType, named by a PoolType
// code) group the employees (PoolEmployee) that can be booked together, in an order of
// assignment. A pool employee's free time on a day is the asked window less his schedules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.ResourcesManager.Scheduling
{
    public interface IPoolType : IComponent
    {
        string Code { get; }
    }

    public interface IPoolEmployeeType : IComponent
    {
        int PoolTypeKey { get; }
        IPoolType PoolType { get; }
        PoolEmployeeCollection PoolEmployees { get; }
    }

    public interface IPoolEmployee : IComponent
    {
        IEmployee Employee { get; set; }
        IPoolEmployeeType PoolType { get; }
        int OrderOfAssignment { get; }
        Result GetResourceAvailability(DateTime day, string fromTime, string toTime, bool workHoursOnly, ref Hashtable freeBlocks);
    }

    public interface IPoolEmployeeTypeCollection : IComponentCollection
    {
        string PoolType { get; set; }
    }

    /// <summary>The code that names a pool type.</summary>
    public class PoolType : BusinessComponent, IPoolType
    {
        protected override string IDProperty { get { return "Code"; } }

        public string Code { get; set; }
    }

    public class PoolEmployeeType : BusinessComponent, IPoolEmployeeType
    {
        protected override string KeyProperty { get { return "PoolTypeKey"; } }

        public int PoolTypeKey { get; set; }
        public IPoolType PoolType { get; set; }

        /// <summary>The employees of this pool, in their order of assignment.</summary>
        public PoolEmployeeCollection PoolEmployees
        {
            get
            {
                PoolEmployeeCollection members = new PoolEmployeeCollection();
                members.PoolType = PoolTypeKey;
                members.Load();
                members.Sort((a, b) => ((IPoolEmployee)a).OrderOfAssignment.CompareTo(((IPoolEmployee)b).OrderOfAssignment));
                return members;
            }
        }
    }

    public class PoolEmployee : BusinessComponent, IPoolEmployee
    {
        protected override string KeyProperty { get { return "PoolEmployeeKey"; } }

        public int PoolEmployeeKey { get; set; }
        public IEmployee Employee { get; set; }
        public IPoolEmployeeType PoolType { get; set; }
        public int OrderOfAssignment { get; set; }

        /// <summary>
        /// Loads the pool membership of Employee (by its EmployeeID), or, when no employee id is
        /// set, the first membership of an employee whose supervisor is Employee.Supervisor.
        /// </summary>
        public override Result LoadByID()
        {
            string path = "Employee.EmployeeID";
            string id = Employee.EmployeeID.Trim();
            if (id.Length == 0)
            {
                path = "Employee.Supervisor.EmployeeID";
                id = Converter.CastToString(GetProperty(path)).Trim();
            }
            if (id.Length == 0)
                return Result.NoDataFound;
            foreach (Row row in Store.Rows(typeof(PoolEmployee)))
            {
                PoolEmployee candidate = new PoolEmployee();
                candidate.FromRow(row);
                if (string.Equals(Converter.CastToString(candidate.GetProperty(path)).Trim(), id, StringComparison.OrdinalIgnoreCase))
                {
                    FromRow(row);
                    return Result.Success;
                }
            }
            return Result.NoDataFound;
        }

        /// <summary>
        /// The free blocks (start to end) of the employee on the day: the window from fromTime to
        /// toTime ("HH:mm"; by default the working day 08:00 to 17:00 when workHoursOnly, else the
        /// whole day) less the employee's schedules.
        /// </summary>
        public Result GetResourceAvailability(DateTime day, string fromTime, string toTime, bool workHoursOnly, ref Hashtable freeBlocks)
        {
            if (freeBlocks == null) freeBlocks = new Hashtable();
            freeBlocks.Clear();
            DateTime start = day.Date + TimeOf(fromTime, workHoursOnly ? TimeSpan.FromHours(8) : TimeSpan.Zero);
            DateTime end = day.Date + TimeOf(toTime, workHoursOnly ? TimeSpan.FromHours(17) : TimeSpan.FromDays(1));
            if (end <= start) return Result.Success;

            EmployeeScheduleCollection schedules = new EmployeeScheduleCollection();
            schedules.Employee = Employee.EmployeeID;
            Result result = schedules.Load();
            if (!result.IsSuccess) return result;

            List<KeyValuePair<DateTime, DateTime>> busy = schedules.Cast<EmployeeSchedule>()
                .Select(s => new KeyValuePair<DateTime, DateTime>(s.ScheduledStartDateTime, s.ScheduledCompletionDateTime))
                .Where(b => b.Value > start && b.Key < end)
                .OrderBy(b => b.Key)
                .ToList();
            DateTime free = start;
            foreach (KeyValuePair<DateTime, DateTime> b in busy)
            {
                if (b.Key > free) freeBlocks.Add(free, b.Key);
                if (b.Value > free) free = b.Value;
            }
            if (free < end) freeBlocks.Add(free, end);
            return Result.Success;
        }

        static TimeSpan TimeOf(string hhmm, TimeSpan fallback)
        {
            TimeSpan t;
            if (hhmm != null && TimeSpan.TryParse(hhmm.Trim(), CultureInfo.InvariantCulture, out t) && t >= TimeSpan.Zero && t <= TimeSpan.FromDays(1))
                return t;
            return fallback;
        }
    }

    /// <summary>The members of one pool type (PoolType = its key).</summary>
    public class PoolEmployeeCollection : ComponentCollection<PoolEmployee>
    {
        public int PoolType { get; set; }
    }

    /// <summary>The pool types, or the one whose code is PoolType.</summary>
    public class PoolEmployeeTypeCollection : ComponentCollection<PoolEmployeeType>, IPoolEmployeeTypeCollection
    {
        public string PoolType { get; set; }
    }
}
