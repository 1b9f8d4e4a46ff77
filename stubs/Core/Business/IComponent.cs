// Stand-in for the maker's business component contract (Welririx.Core.Business.IComponent).
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public interface IComponent
    {
        bool IsLoaded { get; }
        Result Load();
        Result LoadByKey();
        Result LoadByID();
        Result Inquire();
        Result Add();
        Result Update();
        Result Delete();
        Result BeginTransaction();
        Result BeginTransaction(string name);
        Result CommitTransaction();
        Result CommitTransaction(string name);
        Result RollBackTransaction();
        Result RollBackTransaction(string name);
        object GetProperty(string path);
        Result SetProperty(string path, object value);
    }

    public interface IComponentCollection : IComponent, System.Collections.IEnumerable
    {
        int Count { get; }
        IComponent this[int index] { get; }
        Result Add(IComponent item);
        Result Load(DBOperativeCollection operatives);
        void Clear();
    }
}
