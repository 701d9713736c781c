// The host: does Unity's part of starting the program. It registers the scene builders, loads the first scene and
// runs the player loop, reading typed input lines in place of pointer and keyboard:
//   screen | click <path> | type <path> <text> | drag <path> <dx> <dy> <seconds> [right] | scroll <path> <amount> | wait <seconds> | quit
// A path is the names of the objects from a scene root down, joined by '/'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Amazon.CognitoIdentityProvider;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Zallabex.TrainingApp.Host
{
    internal static class Program
    {
        // Loop time run after each command, so that what it started can show.
        private const float SettleSeconds = 0.5f;

        private static int Main(string[] args)
        {
            // --offline: the sign-in stand-in times out and no backend starts, as on a start without the network.
            var rest = new List<string>(args);
            var offline = rest.Remove("--offline");
            AmazonCognitoIdentityProviderClient.Offline = offline;
            // --content <folder>: the backend serves that data folder (a copy of the shipped data if it does not exist yet).
            var at = rest.IndexOf("--content");
            var content = at >= 0 && at + 1 < rest.Count ? Path.GetFullPath(rest[at + 1]) : null;
            if (content != null) rest.RemoveRange(at, 2);
            var root = rest.Count > 0 ? Path.GetFullPath(rest[0]) : Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            var work = Path.Combine(root, ".artifacts", "host");
            HostSetup.Configure(root, work);
            using var server = offline ? null : HostSetup.StartContentServer(root, work, content);
            SceneManager.LoadScene(HostSetup.FirstScene);
            Engine.RunFor(SettleSeconds);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                if (!Execute(line)) break;
            }

            Engine.Quit();
            server?.StandardInput.Close();
            server?.WaitForExit();
            return 0;
        }

        internal static bool Execute(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "screen":
                    Console.Write(ScreenDump.Dump());
                    return true;
                case "wait" when parts.Length > 1:
                    Engine.RunFor(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    return true;
                case "click" when parts.Length > 1:
                    Report(ScreenDump.Find(parts[1]), target => PointerInput.Click(target));
                    return true;
                case "type" when parts.Length > 1:
                    Report(ScreenDump.Find(parts[1]), target => PointerInput.Type(target, parts.Length > 2 ? parts[2] : ""));
                    return true;
                case "drag" when parts.Length > 2:
                    Report(ScreenDump.Find(parts[1]), target => Drag(target, parts[2].Split(' ')));
                    return true;
                case "scroll" when parts.Length > 2:
                    Report(ScreenDump.Find(parts[1]), target => Scroll(target, Number(parts[2])));
                    return true;
                default:
                    Console.WriteLine("commands: screen | click <path> | type <path> <text> | drag <path> <dx> <dy> <seconds> [right] | scroll <path> <amount> | wait <seconds> | quit");
                    return true;
            }
        }

        // The mouse (its left button, or the right one) pressed on the object, moved by dx, dy pixels (Input sees it in a
        // frame) with the object's UI drag, held for the seconds, released.
        private static bool Drag(GameObject target, string[] words)
        {
            var (from, right) = (At(target), words.Length > 3 && words[3] == "right");
            var to = from + new Vector2(Number(words[0]), Number(words[1]));
            Engine.SetMouse(from, false);
            Engine.RunFrame();
            Engine.SetMouse(from, !right, right);
            Engine.RunFrame();
            Engine.SetMouse(to, !right, right);
            var dragged = PointerInput.Drag(target, from, to, words.Length > 2 ? Number(words[2]) : 0f);
            Engine.SetMouse(to, false);
            return dragged;
        }

        // The mouse wheel turned by the amount over the object for a frame.
        private static bool Scroll(GameObject target, float amount)
        {
            Engine.SetMouse(At(target), false);
            Engine.SetAxis("Mouse ScrollWheel", amount);
            Engine.RunFrame();
            Engine.SetAxis("Mouse ScrollWheel", 0f);
            return true;
        }

        // Where the pointer goes on the object: the middle of a camera's view; where a camera's ray reaches a 3D object; else
        // as PointerInput places it.
        private static Vector2 At(GameObject target)
        {
            if (target.TryGetComponent<Camera>(out var view)) return Vector2.Scale(view.rect.center, new Vector2(Screen.width, Screen.height));
            var at = PointerInput.ScreenPosition(target);
            foreach (var camera in Camera.allCameras)
            {
                Vector2 point = camera.WorldToScreenPoint(target.transform.position);
                if (Physics.Raycast(camera.ScreenPointToRay(point), out var hit) && hit.transform.IsChildOf(target.transform)) at = point;
            }
            return at;
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static void Report(GameObject target, Func<GameObject, bool> action)
        {
            if (target == null) Console.WriteLine("no active object at that path");
            else if (!action(target)) Console.WriteLine("nothing took the input");
            Engine.RunFor(SettleSeconds);
        }
    }
}
