// Stand-in for the game's server: a loopback HTTP server that answers the game's two requests from
// its own clock and settings, each reply a Base64 JSON text:
//   GET /time               -> {"timestamp": seconds since 1970}
//   GET /version?channel=X  -> {"versionCode", "title", "content", "url", "splashProb"}
// Settings (environment): GAME_SERVER_PORT (8765), GAME_SERVER_VERSION_CODE (1),
// GAME_SERVER_VERSION_TITLE, GAME_SERVER_VERSION_CONTENT, GAME_SERVER_VERSION_URL, GAME_SERVER_SPLASH_PROB (0).
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class GameServer : IDisposable
{
    private readonly HttpListener _Listener = new HttpListener();
    private readonly Thread _Thread;

    public GameServer(int port)
    {
        _Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        _Listener.Start();
        _Thread = new Thread(Serve) { IsBackground = true };
        _Thread.Start();
    }

    public static int Port
    {
        get { return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var port) ? port : 8765; }
    }

    public static int Main()
    {
        using (new GameServer(Port))
        {
            Console.WriteLine("Game server on http://127.0.0.1:" + Port);
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }

    private void Serve()
    {
        while (_Listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = _Listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            Answer(context);
        }
    }

    private static void Answer(HttpListenerContext context)
    {
        object reply;
        switch (context.Request.Url.AbsolutePath)
        {
            case "/time":
                reply = new { timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                break;
            case "/version":
                reply = new
                {
                    versionCode = int.Parse(Setting("GAME_SERVER_VERSION_CODE", "1")),
                    title = Setting("GAME_SERVER_VERSION_TITLE", "New version"),
                    content = Setting("GAME_SERVER_VERSION_CONTENT", "A new version is out."),
                    url = Setting("GAME_SERVER_VERSION_URL", "http://127.0.0.1/download"),
                    splashProb = float.Parse(Setting("GAME_SERVER_SPLASH_PROB", "0"), CultureInfo.InvariantCulture),
                };
                break;
            default:
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
        }
        var body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply))));
        context.Response.ContentType = "text/plain";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    private static string Setting(string name, string defaultValue)
    {
        var value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    public void Dispose()
    {
        _Listener.Close();
    }
}
