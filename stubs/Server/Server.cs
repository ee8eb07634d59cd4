// Stand-in for the app's web server (news, feedback) and the card-set service with its image host,
// on 127.0.0.1. Data files beside it; feedback is appended to the log file named at start.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class StandInServer
{
    const int NewsItems = 20;
    static readonly string DataDir = Path.Combine(AppContext.BaseDirectory, "data");

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        string log = args.Length > 1 ? args[1] : "feedback.log";
        Start(port, log);
        Console.WriteLine($"Stand-in server on http://127.0.0.1:{port}/, feedback log {Path.GetFullPath(log)}");
        Task.Delay(-1).Wait();
    }

    public static HttpListener Start(int port, string log)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(context, log));
            }
        });
        return listener;
    }

    static void Handle(HttpListenerContext context, string log)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        string server = $"http://{request.Url.Authority}/";
        byte[] reply;
        context.Response.StatusCode = 200;
        if (request.HttpMethod == "POST" && path == "/data")
        {
            reply = Encoding.UTF8.GetBytes(News(Form(request)));
        }
        else if (request.HttpMethod == "POST" && path == "/feedback")
        {
            var form = Form(request);
            lock (DataDir)
                File.AppendAllText(log, $"hwid={form["hwid"]}\tFeedbackEmail={form["FeedbackEmail"]}\tFeedbackText={form["FeedbackText"]}\n");
            reply = Encoding.UTF8.GetBytes("ok");
        }
        else if (path == "/cardset/00" || path == "/cardset/01")
        {
            string set = File.ReadAllText(Path.Combine(DataDir, "cardset" + path.Substring("/cardset/".Length) + ".json"));
            reply = Encoding.UTF8.GetBytes(set.Replace("{server}", server));
            context.Response.ContentType = "application/json";
        }
        else if (path.StartsWith("/img/"))
        {
            // Every /img/ path returns the same blank.jpg whatever image it names, unlike an image
            // host, which serves the requested file.
            reply = File.ReadAllBytes(Path.Combine(DataDir, "blank.jpg"));
            context.Response.ContentType = "image/jpeg";
        }
        else
        {
            context.Response.StatusCode = 404;
            reply = Encoding.UTF8.GetBytes("not found");
        }
        context.Response.OutputStream.Write(reply);
        context.Response.Close();
    }

    static System.Collections.Specialized.NameValueCollection Form(HttpListenerRequest request)
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        return System.Web.HttpUtility.ParseQueryString(reader.ReadToEnd());
    }

    /// <summary>
    /// "nope" when the app's version is not older than the news file's; else the version, 20
    /// items of icon|title|text (unused items with icon "0") and 64 as the closing field.
    /// </summary>
    static string News(System.Collections.Specialized.NameValueCollection form)
    {
        string[] lines = File.ReadAllLines(Path.Combine(DataDir, form["language"] == "rus" ? "news-rus.txt" : "news-eng.txt"));
        int version = int.Parse(lines[0]);
        int.TryParse(form["versionnews"], out int known);
        if (known >= version)
            return "nope";
        var items = lines.Skip(1).Where(l => l != "").Concat(Enumerable.Repeat("0||", NewsItems)).Take(NewsItems);
        return version + "|" + string.Join("|", items) + "|64";
    }
}
