// The host's screen dump and path lookup over the loaded scenes' active objects.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Host
{
    internal static class ScreenDump
    {
        // Every active root and every active object that shows text or a control, by its path, with what it shows.
        internal static string Dump()
        {
            var text = new StringBuilder();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);
                text.AppendLine($"[scene {scene.name}]");
                foreach (var root in scene.GetRootGameObjects()) Dump(root.transform, root.name, text);
            }
            return text.ToString();
        }

        private static void Dump(Transform transform, string path, StringBuilder text)
        {
            if (!transform.gameObject.activeInHierarchy) return;
            var shown = transform.GetComponents<Component>().Select(UiDescribe.Describe).Where(d => d != null).ToArray();
            if (shown.Length > 0) text.AppendLine($"{path}: {string.Join(", ", shown)}");
            else if (transform.parent == null) text.AppendLine(path);
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                Dump(child, path + "/" + child.name, text);
            }
        }

        // The active object at the path (root name, then child names, joined by '/'), in any loaded scene.
        internal static GameObject Find(string path)
        {
            var names = path.Split('/');
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects().Where(r => r.name == names[0]))
                {
                    var found = names.Length == 1 ? root.transform : root.transform.Find(string.Join("/", names.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
            }
            return null;
        }
    }
}
