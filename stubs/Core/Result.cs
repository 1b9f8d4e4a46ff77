// Stand-in for the maker's Welririx.Core.Result: the outcome of a framework or business call.
// NoDataFound counts as a success and is kept when results are added together.
namespace Welririx.Core
{
    public enum ResultSeverity { None, Information, Warning, Error }

    public class Result
    {
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public bool IsNoDataFound { get; private set; }
        public bool IsSuccess { get { return Severity != ResultSeverity.Error; } }

        public Result(long code, ResultSeverity severity, string description)
        {
            Code = code;
            Severity = severity;
            Description = description ?? "";
        }

        /// <summary>Adds a message to this result; the worse severity wins.</summary>
        public void Add(long code, ResultSeverity severity, string description)
        {
            if (severity <= Severity) return;
            Code = code;
            Severity = severity;
            Description = description ?? "";
        }

        public static Result Success { get { return new Result(0, ResultSeverity.None, ""); } }
        public static Result NoDataFound { get { return new Result(0, ResultSeverity.None, "No data found") { IsNoDataFound = true }; } }

        public static Result operator +(Result a, Result b)
        {
            if (a == null) return b;
            if (b == null) return a;
            Result worse = b.Severity > a.Severity ? b : a;
            return new Result(worse.Code, worse.Severity, worse.Description) { IsNoDataFound = a.IsNoDataFound || b.IsNoDataFound };
        }

        public static bool operator ==(Result a, Result b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.Code == b.Code && a.Severity == b.Severity && a.IsNoDataFound == b.IsNoDataFound;
        }

        public static bool operator !=(Result a, Result b) { return !(a == b); }
        public override bool Equals(object obj) { return this == (obj as Result); }
        public override int GetHashCode() { return Code.GetHashCode() ^ (int)Severity ^ (IsNoDataFound ? 1 : 0); }
        public override string ToString() { return Severity + " " + Code + " " + Description; }
    }
}
