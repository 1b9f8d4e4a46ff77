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
        IEmployeeJobClassificationCollection JobClassifications { get; }
        IEmployeeQualificationCollection Qualifications { get; }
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
        IEmployeeJobClassificationCollection jobClassifications;
        IEmployeeQualificationCollection qualifications;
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

        /// <summary>The employee's stored job classes.</summary>
        public IEmployeeJobClassificationCollection JobClassifications
        {
            get
            {
                var c = jobClassifications as EmployeeJobClassificationCollection;
                if (c == null || c.Employee != EmployeeID)
                {
                    c = new EmployeeJobClassificationCollection { Employee = EmployeeID };
                    c.Load();
                    jobClassifications = c;
                }
                return c;
            }
        }

        /// <summary>The employee's stored qualifications.</summary>
        public IEmployeeQualificationCollection Qualifications
        {
            get
            {
                var c = qualifications as EmployeeQualificationCollection;
                if (c == null || c.Employee != EmployeeID)
                {
                    c = new EmployeeQualificationCollection { Employee = EmployeeID };
                    c.Load();
                    qualifications = c;
                }
                return c;
            }
        }

        /// <summary>The employee's availability rows; one instance per employee, reloaded by Load().</summary>
        public IAvailabilityCollection Availabilities
        {
            get
            {
                if (availabilities == null || availabilities.Employee != EmployeeID)
                {
                    availabilities = new AvailabilityCollection { Employee = EmployeeID };
                    availabilities.Load();
                }
                return availabilities;
            }
        }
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

    public interface IEmployeeJobClassification : IComponent
    {
    }

    public interface IEmployeeJobClassificationCollection : IComponentCollection
    {
    }

    /// <summary>An employee's job class (key EmployeeJobClassificationKey).</summary>
    public class EmployeeJobClassification : StoredComponent, IEmployeeJobClassification
    {
        public int EmployeeJobClassificationKey { get; set; }
        public IEmployee Employee { get; set; }
        public IJobClassification JobClassification { get; set; }
        /// <summary>"Y" for the employee's main job class.</summary>
        public string IsPrimary { get; set; }

        protected override string KeyProperty { get { return "EmployeeJobClassificationKey"; } }
    }

    public class EmployeeJobClassificationCollection : StoredCollection<EmployeeJobClassification>, IEmployeeJobClassificationCollection
    {
        public string Employee { get; set; }
    }

    public interface IQualification : IComponent
    {
    }

    /// <summary>A qualification (ID Code).</summary>
    public class Qualification : CodeComponent, IQualification
    {
        public int QualificationKey { get; set; }

        protected override string KeyProperty { get { return "QualificationKey"; } }
    }

    public interface IEmployeeQualification : IComponent
    {
    }

    public interface IEmployeeQualificationCollection : IComponentCollection
    {
    }

    /// <summary>An employee's qualification (key EmployeeQualificationKey).</summary>
    public class EmployeeQualification : StoredComponent, IEmployeeQualification
    {
        public int EmployeeQualificationKey { get; set; }
        public IEmployee Employee { get; set; }
        public IQualification Qualification { get; set; }
        public DateTime ExpireDate { get; set; }

        protected override string KeyProperty { get { return "EmployeeQualificationKey"; } }
    }

    public class EmployeeQualificationCollection : StoredCollection<EmployeeQualification>, IEmployeeQualificationCollection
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

    public class AvailabilityCollection : StoredCollection<Availability>, IAvailabilityCollection
    {
        public string Employee { get; set; }
    }
    #endregion
}
