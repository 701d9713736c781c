/*
 * Starts the content server as a child dotnet process on a free loopback port, serving a temporary
 * copy of the shipped data folder, and builds loaders around it. Local and Exporter share the
 * persistent data "content" folder, so what the exporter writes the local loader reads; Remote
 * addresses the server's "eg/" path. Session logs in the demo user on first access. Run drives the
 * player loop until an observable completes. Dispose closes the server's input, waits up to 5
 * seconds, then kills it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>
    /// ContentServer (the backend stand-in) on a free loopback port, serving a copy of the shipped data; the app set up
    /// as the host sets it up; the loaders and exporter of the local content and of the EG backend; a signed-in session.
    /// </summary>
    internal sealed class Backend : IDisposable
    {
        internal readonly string Data;
        internal readonly string Content;
        internal readonly Uri Url;
        internal readonly ApplicationStateService State = new ApplicationStateService();
        internal readonly LocalDataLoader Local;
        internal readonly LocalDataExporter Exporter;
        internal readonly RemoteDataLoader Remote;
        private readonly Process _server;
        private ISessionProvider _session;

        internal Backend()
        {
            Start.Configure();
            Data = Directory.CreateTempSubdirectory("server").FullName;
            // Shipped searches upward from the test binaries for the shipped data folder; the copy
            // keeps License's edits away from the shipped files.
            Copy(Shipped(AppContext.BaseDirectory), Data);
            Content = Path.Combine(Application.persistentDataPath, "content");
            Local = new LocalDataLoader(Content);
            Exporter = new LocalDataExporter(Content);
            // FreePort binds to port 0, reads the port the OS assigned and releases it, so the
            // server can then listen on that port.
            var port = FreePort();
            Url = new Uri($"http://127.0.0.1:{port}/");
            Remote = new RemoteDataLoader(new RemoteConnection(new Uri(Url, "eg/")), State);
            // Input is redirected so Dispose can close it; output is redirected so the ready line
            // can be read.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ContentServer.dll"));
            start.ArgumentList.Add(port.ToString());
            start.ArgumentList.Add(Data);
            _server = Process.Start(start);
            // The constructor blocks until the server's first output line arrives, and fails
            // unless that line starts with "ContentServer listening".
            Assert.StartsWith("ContentServer listening", _server.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            _server.StandardInput.Close();
            // The process gets 5000 ms to exit after its input closes; otherwise it is killed.
            if (!_server.WaitForExit(5000)) _server.Kill();
        }

        /// <summary>Every product and workflow of the copy licensed from today for the days given (the shipped licences have expired).</summary>
        internal void License(int days = 365)
        {
            // Rewrites both "eg" files in the copy: each entity's LicenseInformation is replaced
            // with a start of today at 00:00:00 and the given duration, 365 by default.
            foreach (var file in new[] { "devices.json", "workflows.json" }.Select(name => Path.Combine(Data, "eg", name)))
            {
                var entities = JArray.Parse(File.ReadAllText(file));
                foreach (var entity in entities) entity["LicenseInformation"] = JObject.FromObject(new { LicenseStart = $"{DateTime.Today:yyyy-MM-dd} 00:00:00", LicenseDuration = days });
                File.WriteAllText(file, entities.ToString());
            }
        }

        internal ISessionProvider Session
        {
            get
            {
                // The session is created once; the first read blocks on the demo login through
                // Start.Await.
                if (_session != null) return _session;
                _session = Start.Provider();
                Start.Await(_session.LogIn(Start.Demo, Start.DemoPassword));
                return _session;
            }
        }

        /// <summary>Runs the player loop until the sequence ends; gives its values or throws its error.</summary>
        internal static T[] Run<T>(IObservable<T> source)
        {
            T[] values = null;
            Exception error = null;
            // ToArray emits every value as one array when the source completes; an error is kept
            // instead.
            source.ToArray().Subscribe(v => values = v, e => error = e);
            // A sequence that neither completes nor fails within the bound of 3000 fails the test.
            Assert.True(Engine.RunUntil(() => values != null || error != null, 3000), "the sequence did not end");
            // ExceptionDispatchInfo rethrows the source's own exception with its original stack
            // trace.
            if (error != null) ExceptionDispatchInfo.Throw(error);
            return values;
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Walks up one directory at a time. If no ancestor holds the folder, GetDirectoryName
        /// reaches null at the root and Path.Combine throws.
        /// </summary>
        private static string Shipped(string folder) =>
            Directory.Exists(Path.Combine(folder, "stubs", "ContentServer", "data"))
                ? Path.Combine(folder, "stubs", "ContentServer", "data")
                : Shipped(Path.GetDirectoryName(folder.TrimEnd('/', '\\')));

        private static void Copy(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Relative paths are kept, and folders are created first. File.Copy does not
                // overwrite, which holds because the target is a fresh temp folder.
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
