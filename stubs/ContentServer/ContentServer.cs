// Stand-in for the app's backend servers (the EG backend, the VAL backend, the technician-training content host).
//
// Usage: ContentServer <port> <data folder>
// Listens on http://127.0.0.1:<port>/ and prints one line when it does: "ContentServer listening on <url> serving <folder>".
// Stops when its standard input closes (a parent that ends takes it along; from a shell, keep stdin open,
// e.g. `sleep infinity | dotnet run ...`), on Ctrl+C (SIGINT) and on SIGTERM.
//
// Mapping of a request to a file of the data folder (path and query percent-decoded; paths holding ".." are refused):
//   GET path          -> <data>/path, else <data>/path.json
//   GET path?query    -> <data>/path@query, else <data>/path@query.json, else as GET path (the query ignored)
//                        e.g. eg/devices/1/versions?appVersion=1000000 -> eg/devices/1/versions@appVersion=1000000[.json],
//                        else eg/devices/1/versions[.json]
//   PUT/POST path[?query] -> the body is written to <data>/path[@query] (no .json added), so a later GET returns it.
// Special answers (any folder prefix, any method):
//   .../file?key=<k>                  -> text/plain: the URL of .../<k> on this server (<k> as sent, up to the end)
//   .../user/getAccessToken, .../val/refreshToken -> {"token":"<JWT>"}, payload {"exp": now + 24 h, ...}, standard base64
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

if (args.Length != 2 || !int.TryParse(args[0], out var port) || !Directory.Exists(args[1]))
{
    Console.Error.WriteLine("usage: ContentServer <port> <data folder>");
    return 2;
}

var root = Path.GetFullPath(args[1]);
var prefix = $"http://127.0.0.1:{port}/";
var gate = new object();
using var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"ContentServer listening on {prefix} serving {root}");

var stopped = new TaskCompletionSource();
using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop);
using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop);
_ = Task.Run(() =>
{
    while (Console.In.ReadLine() != null) { }
    stopped.TrySetResult();
});
_ = Task.Run(async () =>
{
    while (true)
    {
        HttpListenerContext context;
        try { context = await listener.GetContextAsync(); }
        catch (Exception) { return; }
        _ = Task.Run(() => Handle(context));
    }
});
await stopped.Task;
listener.Stop();
return 0;

void Stop(PosixSignalContext context)
{
    context.Cancel = true;
    stopped.TrySetResult();
}

void Handle(HttpListenerContext context)
{
    var request = context.Request;
    var response = context.Response;
    try
    {
        var raw = request.RawUrl.TrimStart('/');
        var mark = raw.IndexOf('?');
        var rawPath = mark < 0 ? raw : raw[..mark];
        var rawQuery = mark < 0 ? "" : raw[(mark + 1)..];
        var path = Uri.UnescapeDataString(rawPath);
        var name = rawQuery.Length == 0 ? path : path + "@" + Uri.UnescapeDataString(rawQuery);
        if (path.Split('/', '\\').Contains(".."))
            Send(response, 403, "text/plain", "Path outside the data folder.");
        else if (path.EndsWith("user/getAccessToken") || path.EndsWith("val/refreshToken"))
            Send(response, 200, "application/json", $"{{\"token\":\"{Token()}\"}}");
        else if ((path == "file" || path.EndsWith("/file")) && rawQuery.StartsWith("key="))
            Send(response, 200, "text/plain", prefix + rawPath[..^4] + rawQuery[4..]);
        else if (request.HttpMethod is "GET" or "HEAD")
            Get(response, path, name);
        else if (request.HttpMethod is "PUT" or "POST")
            Put(request, response, name);
        else
            Send(response, 405, "text/plain", "Only GET, HEAD, PUT and POST.");
    }
    catch (Exception exception)
    {
        Console.Error.WriteLine($"{request.HttpMethod} {request.RawUrl}: {exception.Message}");
        Send(response, 500, "text/plain", exception.Message);
    }
}

void Get(HttpListenerResponse response, string path, string name)
{
    byte[] data = null;
    string found = null;
    lock (gate)
    {
        found = new[] { name, name + ".json", path, path + ".json" }.Select(n => Path.Combine(root, n)).FirstOrDefault(File.Exists);
        if (found != null) data = File.ReadAllBytes(found);
    }
    if (found == null)
    {
        Console.Error.WriteLine($"404 {name}");
        Send(response, 404, "text/plain", "Not found: " + name);
        return;
    }
    var type = Path.GetExtension(found) switch
    {
        ".json" => "application/json",
        ".png" => "image/png",
        _ => "application/octet-stream",
    };
    Send(response, 200, type, data);
}

void Put(HttpListenerRequest request, HttpListenerResponse response, string name)
{
    using var body = new MemoryStream();
    request.InputStream.CopyTo(body);
    var file = Path.Combine(root, name);
    lock (gate)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, body.ToArray());
    }
    Send(response, 200, "text/plain", "");
}

static void Send(HttpListenerResponse response, int status, string type, object body)
{
    var data = body as byte[] ?? Encoding.UTF8.GetBytes((string) body);
    response.StatusCode = status;
    response.ContentType = type;
    response.ContentLength64 = data.Length;
    response.OutputStream.Write(data);
    response.Close();
}

static string Token()
{
    static string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=');
    var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    return Part("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." +
           Part($"{{\"email\":\"user@example.com\",\"unique_name\":\"user\",\"nbf\":{now},\"iat\":{now},\"exp\":{now + 86400},\"iss\":\"ContentServer\"}}") + ".";
}
