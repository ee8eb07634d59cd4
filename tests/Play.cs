/*
 * Base class for the test classes. It starts StandInServer once on a free loopback port, gives
 * each test instance its own empty data folder, and passes both to the player through the
 * SERVER_URL and PERSISTENT_DATA_PATH environment variables. Its helpers save values to disk, run
 * named steps through Host and read objects in the running scene. Tests run one at a time because
 * the environment variables and the feedback log are shared by the whole process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player's scenes in a fresh data folder, against the stand-in server started once.</summary>
public abstract class Play
{
    /// <summary>
    /// One log path for the whole process, handed to the server and read by every test.
    /// </summary>
    public static readonly string FeedbackLog = Path.Combine(Path.GetTempPath(), "feedback-" + Guid.NewGuid() + ".log");
    /// <summary>
    /// A static initializer, so the server starts once per process, on first use of Play.
    /// </summary>
    static readonly string ServerUrl = StartServer();
    /// <summary>
    /// This runs per instance, and xUnit builds a new instance for each test, so each test gets its
    /// own folder.
    /// </summary>
    protected string DataPath = Fresh();

    protected Play()
    {
        Environment.SetEnvironmentVariable("SERVER_URL", ServerUrl);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
    }

    static string StartServer()
    {
        // Binding port 0 lets the operating system pick a free port, which is read and released so
        // the server can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        StandInServer.Start(port, FeedbackLog);
        return $"http://127.0.0.1:{port}/";
    }

    static string Fresh()
    {
        string path = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid());
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>A new start of the app: the data folder is copied, so everything comes back from disk.</summary>
    protected void Restart(string scene)
    {
        // Top-level files are copied into a new folder, so the new start sees only what was
        // written to disk.
        string copy = Fresh();
        foreach (string file in Directory.GetFiles(DataPath))
            File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
        DataPath = copy;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Host.Start(scene);
    }

    protected static void Save(string key, string value)
    {
        SaveSystem.SetString(key, value);
        // The value is written to disk at once so the next Host.Start reads it.
        SaveSystem.SaveToDisk("test");
    }

    protected static void Steps(params string[] steps)
    {
        foreach (string step in steps)
            Host.Do(step);
    }

    protected static GameObject Obj(string name) => Host.Find(name);
    protected static string Text(string name) => Obj(name).GetComponent<Text>().text;
    protected static bool Active(string name) => Obj(name).activeInHierarchy;
    protected static Vector3 Pos(string name) => Obj(name).transform.localPosition;
    /// <summary>
    /// The scene helpers are components on the Main Camera object, so lookups go through it.
    /// </summary>
    protected static T Camera<T>() where T : class => Obj("Main Camera").GetComponent<T>();
}
