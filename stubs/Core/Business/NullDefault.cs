// Stand-in for the maker's Welririx.Core.Business.NullDefault: the values that mean "not set".
using System;

namespace Welririx.Core.Business
{
    public static class NullDefault
    {
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
        public static readonly string StringDefault = "";
    }
}
