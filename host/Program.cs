// The host: does Unity's part of starting the program. It registers the scene builders, loads the first scene and
// runs the player loop, reading typed input lines in place of pointer and keyboard:
//   screen | click <path> | type <path> <text> | drag <path> <dx> <dy> <seconds> | wait <seconds> | quit
// A path is the names of the objects from a scene root down, joined by '/'.
using System;
using System.Globalization;
using System.IO;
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
            var root = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            var work = Path.Combine(root, ".artifacts", "host");
            HostSetup.Configure(root, work);
            using var server = HostSetup.StartContentServer(root, work);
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
            server.StandardInput.Close();
            server.WaitForExit();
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
                case "drag" when parts.Length > 2:
                    var d = Array.ConvertAll(parts[2].Split(' '), v => float.Parse(v, CultureInfo.InvariantCulture));
                    Report(ScreenDump.Find(parts[1]), target => Drag(target, new Vector2(d[0], d[1]), d[2]));
                    return true;
                case "type" when parts.Length > 1:
                    Report(ScreenDump.Find(parts[1]), target => PointerInput.Type(target, parts.Length > 2 ? parts[2] : ""));
                    return true;
                default:
                    Console.WriteLine("commands: screen | click <path> | type <path> <text> | drag <path> <dx> <dy> <seconds> | wait <seconds> | quit");
                    return true;
            }
        }

        // A touch put down on the object, moved by the offset (pixels), held, lifted: the pointer events and the mouse that
        // touch controllers read, where a camera's ray reaches the object (a 3D one), else at its place on the screen.
        private static bool Drag(GameObject target, Vector2 offset, float seconds)
        {
            var from = PointerInput.ScreenPosition(target);
            foreach (var camera in Camera.allCameras)
            {
                Vector2 point = camera.WorldToScreenPoint(target.transform.position);
                if (Physics.Raycast(camera.ScreenPointToRay(point), out var hit) && hit.transform.IsChildOf(target.transform)) from = point;
            }
            Engine.SetMouse(from, true);
            Engine.RunFrame();
            Engine.SetMouse(from + offset, true);
            var dragged = PointerInput.Drag(target, from, from + offset, seconds);
            Engine.SetMouse(from + offset, false);
            return dragged;
        }

        private static void Report(GameObject target, Func<GameObject, bool> action)
        {
            if (target == null) Console.WriteLine("no active object at that path");
            else if (!action(target)) Console.WriteLine("nothing took the input");
            Engine.RunFor(SettleSeconds);
        }
    }
}
