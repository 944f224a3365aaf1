/*
 * Adds lookup by string name to the integer-key lookup.
 */
namespace GameResources.Repository
{
    public interface IGameNamedContentRepository<T>: IGameContentRepository<T>
    {
        T GetContentByName(string name);
    }
}
