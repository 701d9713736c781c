using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>
    /// ContentServer (the backend stand-in) on a free loopback port, serving a copy of the shipped data; the app's
    /// folders in a fresh temporary folder; the loaders and exporter of the local content and the EG and VAL backends.
    /// </summary>
    internal sealed class Backend : IDisposable, IExceptionNotificationEmitter
    {
        internal readonly string Data;
        internal readonly string Content;
        internal readonly Uri Url;
        internal readonly ApplicationStateService State = new ApplicationStateService();
        internal readonly LocalDataLoader Local;
        internal readonly LocalDataExporter Exporter;
        internal readonly RemoteDataLoader Remote;
        internal Exception Notified;
        private readonly Process _server;

        internal Backend(int port = 0)
        {
            var root = Directory.CreateTempSubdirectory("backend").FullName;
            Data = Path.Combine(root, "server");
            Copy(Shipped(AppContext.BaseDirectory), Data);
            Engine.Reset();
            Engine.SetFolders(Path.Combine(root, "app"), Path.Combine(root, "streaming"), Path.Combine(root, "app", "Data"));
            Content = Path.Combine(Application.persistentDataPath, "content");
            Local = new LocalDataLoader(Content);
            Exporter = new LocalDataExporter(Content);
            port = port == 0 ? FreePort() : port;
            Url = new Uri($"http://127.0.0.1:{port}/");
            Remote = new RemoteDataLoader(new RemoteConnection(new Uri(Url, "eg/")), State);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ContentServer.dll"));
            start.ArgumentList.Add(port.ToString());
            start.ArgumentList.Add(Data);
            _server = Process.Start(start);
            Assert.StartsWith("ContentServer listening", _server.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            _server.StandardInput.Close();
            if (!_server.WaitForExit(5000)) _server.Kill();
        }

        public void EmitNotification(Exception exception) => Notified = exception;

        internal DownloadDriver Driver(IDataLoader remote) => new DownloadDriver(remote, Exporter, NoProgress.Instance);

        /// <summary>Runs the player loop until the sequence ends; gives its values or throws its error.</summary>
        internal static T[] Run<T>(IObservable<T> source)
        {
            T[] values = null;
            Exception error = null;
            source.ToArray().Subscribe(v => values = v, e => error = e);
            Assert.True(Engine.RunUntil(() => values != null || error != null, 3000), "the sequence did not end");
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

        private static string Shipped(string folder) =>
            Directory.Exists(Path.Combine(folder, "stubs", "ContentServer", "data"))
                ? Path.Combine(folder, "stubs", "ContentServer", "data")
                : Shipped(Path.GetDirectoryName(folder.TrimEnd('/', '\\')));

        private static void Copy(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
