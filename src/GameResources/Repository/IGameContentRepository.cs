/*
 * Generic content lookup by integer key, as used for the player at key 0.
 */
namespace GameResources.Repository
{
    public interface IGameContentRepository<T>
    {
        T GetContentByKey(int key);
    }
}
