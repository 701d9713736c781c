// The host's screen dump and path lookup over the loaded scenes' active objects.
using System.IO;
using System.Linq;
using System.Text;
using Paroxe.PdfRenderer;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Input;
using Zallabex.TrainingApp.UI.Simulation;

namespace Zallabex.TrainingApp.Host
{
    internal static class ScreenDump
    {
        // Every active root and every active object that shows something (Describe), by its path, with what it shows.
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
            var shown = transform.GetComponents<Component>().Select(Describe).Where(d => d != null).ToArray();
            if (shown.Length > 0) text.AppendLine($"{path}: {string.Join(", ", shown)}");
            else if (transform.parent == null) text.AppendLine(path);
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                Dump(child, path + "/" + Name(child), text);
            }
        }

        // What a component shows: a control or text, a camera's view, a model's extent, a joystick's direction, a hotspot,
        // an open PDF, a video's time; in a simulation an axis's relative position and the panel's virtual controls.
        private static string Describe(Component component) => component switch
        {
            Camera { enabled: true } camera => $"camera at {camera.transform.position} turned {camera.transform.eulerAngles}, field of view {camera.fieldOfView}",
            MeshRenderer mesh => $"mesh from {mesh.bounds.min} to {mesh.bounds.max}",
            VirtualJoystickView joystick => $"joystick {joystick.Direction}",
            HotspotStyle hotspot => $"hotspot {hotspot.Type} at {((RectTransform)hotspot.transform).anchorMin}",
            PDFViewer { IsLoaded: true } pdf => $"pdf '{Path.GetFileName(pdf.FilePath)}' page {pdf.CurrentPageIndex + 1} of {pdf.Document.GetPageCount()}",
            MediaPlayer { Control: var video } when video.IsPlaying() || video.IsPaused() => $"video at {video.GetCurrentTimeMs() / 1000f:0.##} s",
            IAxis axis => $"axis {axis.CurrentPosition:0.###}",
            VirtualJoystick stick => $"joystick {stick.Position.x:0.##} {stick.Position.y:0.##}",
            VirtualButton button => button.IsPressed ? "virtual button (pressed)" : "virtual button",
            VirtualToggle toggle => toggle.IsToggleOn ? "virtual toggle on" : "virtual toggle off",
            _ => UiDescribe.Describe(component)
        };

        // The active object at the path (root name, then child names, joined by '/'), in any loaded scene. Of children
        // with the same name, "name[n]" is the n-th (as the dump names them), the plain name the first.
        internal static GameObject Find(string path)
        {
            var names = path.Split('/');
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects().Where(r => r.name == names[0]))
                {
                    var found = root.transform;
                    foreach (var name in names.Skip(1))
                    {
                        var children = Enumerable.Range(0, found.childCount).Select(found.GetChild).ToList();
                        found = children.FirstOrDefault(c => Name(c) == name) ?? children.FirstOrDefault(c => c.name == name);
                        if (found == null) break;
                    }
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
            }
            return null;
        }

        private static string Name(Transform child)
        {
            var same = Enumerable.Range(0, child.parent.childCount).Select(child.parent.GetChild).Where(c => c.name == child.name).ToList();
            return same.Count > 1 ? $"{child.name}[{same.IndexOf(child) + 1}]" : child.name;
        }
    }
}
