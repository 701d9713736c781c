/*
 * Keeps thumbnail paths in memory under a key made of the entity type and entity key joined by an
 * underscore. Adding an existing key replaces its path, and looking up an unknown key returns an
 * empty string.
 */
using System.Collections.Generic;

namespace Zallabex.TrainingApp.Data
{
    public class RemoteThumbnailPathRepository
    {
        private readonly Dictionary<string, string> _thumbnailPaths;

        public RemoteThumbnailPathRepository()
        {
            _thumbnailPaths = new Dictionary<string, string>();
        }

        public void AddPath(string entityType, string entityKey, string path)
        {
            // The joined string is the only identity, so type "a_b" with key "c" shares an entry
            // with type "a" and key "b_c".
            string currentKey = entityType + "_" + entityKey;

            if (_thumbnailPaths.ContainsKey(currentKey))
            {
                _thumbnailPaths[currentKey] = path;
            }
            else
            {
                _thumbnailPaths.Add(currentKey, path);
            }
        }
        public string GetThumbnailPath(string entityType, string entityKey)
        {
            string currentKey = entityType + "_" + entityKey;

            if (_thumbnailPaths.ContainsKey(currentKey))
            {
                return _thumbnailPaths[currentKey];
            }

            return string.Empty;
        }
    }
}
