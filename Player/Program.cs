// The Player: does Unity's part for the game's scripts (the stand-in host). It registers each scene's builder and the
// Resources prefabs, points NetworkManager at the server it is given, loads "Login", then runs frames in real time
// (about 60 a second) and carries out the commands typed on standard input between frames (see Commands.cs).
//   dotnet run --project Player -- http://127.0.0.1:5080
// Settings: the server address (first argument); MOW_DATA, the folder for persistentDataPath (default ./PlayerData).
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    // Where the game's servers are: NetworkManager.serverIP = ServerAddress + "/socket.io/", databaseURL = ServerAddress + "/api/".
    public static string ServerAddress = "http://127.0.0.1:5080";

    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double lastFrame;

    static void Main(string[] args)
    {
        if (args.Length > 0) ServerAddress = args[0].TrimEnd('/');
        string data = Environment.GetEnvironmentVariable("MOW_DATA");
        Host.persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(data) ? "PlayerData" : data);
        Directory.CreateDirectory(Host.persistentDataPath);

        Scenes.Register();
        Prefabs.Register();
        Host.LoadScene("Login");

        Commands.StartReading();
        lastFrame = clock.Elapsed.TotalSeconds;
        while (Commands.RunNext()) Frame();
        Host.Reset(); // closes the socket (NetworkManager.OnDestroy)
    }

    // One frame with the real time elapsed since the last, paced at about 60 frames a second.
    public static void Frame()
    {
        double wait = lastFrame + 1.0 / 60 - clock.Elapsed.TotalSeconds;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        double now = clock.Elapsed.TotalSeconds;
        Host.Step((float)(now - lastFrame));
        lastFrame = now;
    }
}
