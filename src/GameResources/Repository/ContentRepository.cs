using Microsoft.Xna.Framework.Content;
using RawResources.Models;
using RawResources.Repository;

namespace GameResources.Repository
{
    // Content built by the content pipeline, loaded by its name or by the key of the name in the raw data.
    public class ContentRepository<T> : IGameNamedContentRepository<T>
    {
        private readonly ContentManager contentManager;
        private readonly IRawContentRepository<RawResource> rawContentRepository;

        public ContentRepository(ContentManager contentManager, IRawContentRepository<RawResource> rawContentRepository)
        {
            this.contentManager = contentManager;
            this.rawContentRepository = rawContentRepository;
        }

        public T GetContentByKey(int key)
        {
            // The key is resolved to the raw resource's FilePath, then loaded by name.
            // ContentManager.Load caches by name, so repeated loads return the same asset.
            return GetContentByName(rawContentRepository.GetContent(key).FilePath);
        }

        public T GetContentByName(string name)
        {
            return contentManager.Load<T>(name);
        }
    }
}
