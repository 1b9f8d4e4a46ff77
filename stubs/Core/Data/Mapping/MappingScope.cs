// Stand-in for the maker's Welririx.Core.Data.Mapping: how much of a record a load maps.
namespace Welririx.Core.Data.Mapping
{
    public enum MappingScope { Brief, Load }
}
