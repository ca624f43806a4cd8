/*
 * Sets up one Player run per test and supplies the helpers the tests share. The constructor starts
 * the stub game server once per process, resets the engine host, gives each run a fresh temporary
 * persistent data directory, points the Player at the server and loads the Login scene; Dispose
 * resets the host again. The server is a dotnet child process on a free loopback port, and its
 * Url, the HttpClient and the account counter are static, so every test in the process shares
 * them. Until and Frames advance the game by calling Program.Frame against the wall clock, so
 * waits are measured in real time, not frames.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;

// One Player run for a test: the engine reset, the Player's scenes and prefabs, the game server stand-in (one for the
// whole test run, on a free loopback port), and the Player's own commands.
public sealed class TestGame : IDisposable
{
    /// <summary>
    /// Null until the first StartServer call; after that, every call returns at once.
    /// </summary>
    static Process server;
    public static string Url;
    static readonly HttpClient http = new HttpClient();
    /// <summary>
    /// Combined with the process id in NewAccount, this keeps account names unique within a process
    /// and between processes running at the same time.
    /// </summary>
    static int accountCount;

    public TestGame()
    {
        StartServer();
        Host.Reset();
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "mow-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Host.persistentDataPath);
        Program.ServerAddress = Url;
        Scenes.Register();
        Prefabs.Register();
        Host.LoadScene("Login");
    }

    public void Dispose()
    {
        Host.Reset();
    }

    static void StartServer()
    {
        if (server != null) return;
        // Binding to port 0 lets the OS pick a free port; the listener is stopped right away so
        // the server can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "http://127.0.0.1:" + port;
        // Path to the stub server's build output, relative to the test binary's directory.
        string dll = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/bin/Debug/net10.0/GameServer.dll");
        var start = new ProcessStartInfo("dotnet", "\"" + Path.GetFullPath(dll) + "\" --urls " + Url)
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(dll)),
        };
        server = Process.Start(start);
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        // Kills the server and its child processes when the test process exits; errors are ignored
        // because it may already be gone.
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(true); } catch { } };
        var watch = Stopwatch.StartNew();
        // Any HTTP response, even a not-found, means the server is listening; a connection error
        // means it is not, so the loop waits 200 ms and tries again, giving up after 30 seconds.
        while (watch.Elapsed.TotalSeconds < 30)
        {
            try { if (http.GetAsync(Url + "/api/users/nobody").Result != null) return; }
            catch (Exception) { System.Threading.Thread.Sleep(200); }
        }
        throw new Exception("the game server did not start");
    }

    // A new account with the basic tutorial done (so its log-in reaches the main menu); returns its name.
    public static string NewAccount(string prefix = "player")
    {
        // E.g. prefix "pack", the third account in process 1234 gives "pack3x1234", with password
        // "passpack3x1234".
        string name = prefix + (++accountCount) + "x" + Environment.ProcessId;
        Post("register", "name=&username=" + name + "&mail=" + name + "@mow.test&password=pass" + name);
        Post("users/" + name + "/basic_tutorial_completed/1", "1");
        return name;
    }

    public static string Post(string path, string body)
    {
        StartServer();
        var content = new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
        // Blocks on the task results, because the tests run synchronously between frames.
        return http.PostAsync(Url + "/api/" + path, content).Result.Content.ReadAsStringAsync().Result;
    }

    public static string Get(string path)
    {
        StartServer();
        return http.GetAsync(Url + "/api/" + path).Result.Content.ReadAsStringAsync().Result;
    }

    public void LogIn(string name)
    {
        Run("type Username " + name);
        Run("type Password pass" + name);
        Run("click LoginButton");
        // Log-in gets 20 seconds, and the stats must be loaded as well as the scene, since tests
        // read PlayerData right after.
        Until(() => Scene == "MainMenu" && PlayerData.instance.hasLoadedStats, 20);
        Frames(0.3);
    }

    public void Run(string command) => Commands.Run(command);

    public string Scene => SceneManager.GetActiveScene().name;

    public string Screen() => Commands.Screen();

    // Runs frames in real time until the condition holds; fails with the screen when it doesn't in time.
    public void Until(Func<bool> condition, double seconds = 10)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            // The condition is checked before each frame; on timeout the exception carries the
            // current screen to show where the game stopped.
            if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException("condition not met; " + Screen());
            Program.Frame();
        }
    }

    // What the action prints to the console.
    public static string Output(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The console writer is restored even if the action throws, so later output is not
        // swallowed.
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public void Frames(double seconds)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds) Program.Frame();
    }
}
