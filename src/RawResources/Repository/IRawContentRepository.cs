/*
 * Declares a store of T items addressed by integer key, with listing, adding, removing, and file
 * load and save.
 */
using System.Collections.Generic;

namespace RawResources.Repository
{
    public interface IRawContentRepository<T>
    {
        T GetContent(int key);
        IList<T> GetListOfContent();
        void AddContent(T content);
        void RemoveContent(int key);
        IList<int> GetKeys();
        void Load(string filename);
        void Save(string filename);
    }
}
