// Stand-in for the maker's Welririx.Resources module: employees (with their contact names, job
// classes, qualifications and weekly availability) and the employee collection.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Resources
{
    public interface IEmployee : IComponent
    {
        string EmployeeID { get; set; }
        /// <summary>"First Last" from the contact's identity.</summary>
        string Name { get; }
        IContact Contact { get; }
        IEmployee Supervisor { get; set; }
        /// <summary>NullDefault.DateTimeDefault when the employee never expires.</summary>
        DateTime ExpireDate { get; }
        IAvailabilityCollection Availabilities { get; }
    }

    public interface IContact : IComponent
    {
        IContactIdentity Identity { get; }
    }

    public interface IContactIdentity : IComponent
    {
        string FirstName { get; }
        string LastName { get; }
    }

    public interface IEmployeeCollection : IComponentCollection
    {
        Result Load(object unused, DBOperativeCollection operatives);
    }

    /// <summary>Key EmployeeKey, ID EmployeeID.</summary>
    public class Employee : StoredComponent, IEmployee
    {
        EmployeeJobClassificationCollection jobClassifications;
        EmployeeQualificationCollection qualifications;
        AvailabilityCollection availabilities;

        public int EmployeeKey { get; set; }
        public string EmployeeID { get; set; }
        public IContact Contact { get; set; }
        public IEmployee Supervisor { get; set; }
        /// <summary>"Y" for a supervisor.</summary>
        public string IsSupervisor { get; set; }
        public DateTime ExpireDate { get; set; }

        protected override string KeyProperty { get { return "EmployeeKey"; } }
        protected override string IDProperty { get { return "EmployeeID"; } }

        public string Name
        {
            get
            {
                IContactIdentity identity = Contact == null ? null : Contact.Identity;
                return identity == null ? "" : (identity.FirstName + " " + identity.LastName).Trim();
            }
        }

        /// <summary>The employee's stored job classes (bound by the view as "Employee.JobClassifications").</summary>
        public EmployeeJobClassificationCollection JobClassifications
        {
            get { return Records(ref jobClassifications); }
        }

        /// <summary>The employee's stored qualifications (bound by the view as "Employee.Qualifications").</summary>
        public EmployeeQualificationCollection Qualifications
        {
            get { return Records(ref qualifications); }
        }

        /// <summary>The employee's availability rows.</summary>
        public IAvailabilityCollection Availabilities
        {
            get { return Records(ref availabilities); }
        }

        /// <summary>The employee's records of one kind: one loaded instance per employee ID.</summary>
        T Records<T>(ref T cached) where T : class, IEmployeeRecords, new()
        {
            if (cached == null || cached.Employee != EmployeeID)
            {
                cached = new T();
                cached.Employee = EmployeeID;
                cached.Load();
            }
            return cached;
        }
    }

    /// <summary>A collection of one employee's records: the filter Employee is the employee ID.</summary>
    internal interface IEmployeeRecords : IComponentCollection
    {
        string Employee { get; set; }
    }

    /// <summary>Kept with its employee (no table of its own).</summary>
    public class Contact : StoredComponent, IContact
    {
        public IContactIdentity Identity { get; set; }
    }

    public class ContactIdentity : StoredComponent, IContactIdentity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class EmployeeCollection : StoredCollection<Employee>, IEmployeeCollection
    {
    }

    #region job classes and qualifications
    public interface IJobClassification : IComponent
    {
        string Code { get; set; }
    }

    /// <summary>A job class (ID Code).</summary>
    public class JobClassification : CodeComponent, IJobClassification
    {
        public int JobClassificationKey { get; set; }

        protected override string KeyProperty { get { return "JobClassificationKey"; } }
    }

    /// <summary>An employee's job class (key EmployeeJobClassificationKey).</summary>
    public class EmployeeJobClassification : StoredComponent
    {
        public int EmployeeJobClassificationKey { get; set; }
        public IEmployee Employee { get; set; }
        public IJobClassification JobClassification { get; set; }
        /// <summary>"Y" for the employee's main job class.</summary>
        public string IsPrimary { get; set; }

        protected override string KeyProperty { get { return "EmployeeJobClassificationKey"; } }
    }

    public class EmployeeJobClassificationCollection : StoredCollection<EmployeeJobClassification>, IEmployeeRecords
    {
        public string Employee { get; set; }
    }

    /// <summary>A qualification (ID Code).</summary>
    public class Qualification : CodeComponent
    {
        public int QualificationKey { get; set; }

        protected override string KeyProperty { get { return "QualificationKey"; } }
    }

    /// <summary>An employee's qualification (key EmployeeQualificationKey).</summary>
    public class EmployeeQualification : StoredComponent
    {
        public int EmployeeQualificationKey { get; set; }
        public IEmployee Employee { get; set; }
        public Qualification Qualification { get; set; }
        public DateTime ExpireDate { get; set; }

        protected override string KeyProperty { get { return "EmployeeQualificationKey"; } }
    }

    public class EmployeeQualificationCollection : StoredCollection<EmployeeQualification>, IEmployeeRecords
    {
        public string Employee { get; set; }
    }
    #endregion

    #region availability
    public interface IAvailability : IComponent
    {
        int ResourceAvailabilityKey { get; }
        /// <summary>0 = Sunday .. 6 = Saturday.</summary>
        int DayOfWeek { get; }
        /// <summary>"All", "This Week" or "Next Week".</summary>
        string AlternatingWeekString { get; }
        DateTime ShiftBeginTime { get; }
        DateTime ShiftEndTime { get; }
        Result DeleteTransaction();
    }

    public interface IAvailabilityCollection : IComponentCollection
    {
        string Employee { get; set; }
        Result RemoveAt(int index);
    }

    /// <summary>One shift of an employee on a weekday, in force from EffectiveDate to ExpireDate (key ResourceAvailabilityKey).</summary>
    public class Availability : StoredComponent, IAvailability
    {
        public int ResourceAvailabilityKey { get; set; }
        public IEmployee Employee { get; set; }
        public int DayOfWeek { get; set; }
        public string AlternatingWeekString { get; set; }
        public DateTime ShiftBeginTime { get; set; }
        public DateTime ShiftEndTime { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }

        protected override string KeyProperty { get { return "ResourceAvailabilityKey"; } }

        public Result DeleteTransaction()
        {
            return InTransaction(Delete);
        }
    }

    public class AvailabilityCollection : StoredCollection<Availability>, IAvailabilityCollection, IEmployeeRecords
    {
        public string Employee { get; set; }
    }
    #endregion
}
