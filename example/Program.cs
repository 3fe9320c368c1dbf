// The start: a console host that does Unity's part (the scene, the frames) and the native app's
// part (its UnitySendMessage calls, what the camera sees) for the app's scripts. Not part of the app.
using System;
using System.IO;
using UnityEngine;
using Vuforia;

public static class Program
{
    public static void Main()
    {
        string dataPath = Environment.GetEnvironmentVariable("DATA_PATH");
        Application.persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(dataPath) ? "data" : dataPath);
        Directory.CreateDirectory(Application.persistentDataPath);
        // The server is on this machine, never the address built into GlobalVariables.
        string serverRootURL = Environment.GetEnvironmentVariable("SERVER_ROOT_URL");
        GlobalVariables.ServerRootURL = string.IsNullOrEmpty(serverRootURL) ? "http://127.0.0.1:8080" : serverRootURL;

        HostScene.Build();
        EngineLoop.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// Runs one command: OBJECT METHOD [ARG], track NAME, lose NAME, wait SECONDS; # starts a comment.
    /// </summary>
    public static void Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        string[] parts = line.Split(new[] { ' ' }, 3);
        if (parts.Length == 2 && (parts[0] == "track" || parts[0] == "lose"))
        {
            foreach (TrackableBehaviour tb in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours())
            {
                if (tb.TrackableName == parts[1])
                {
                    tb.ReportCameraStatus(parts[0] == "track");
                    return;
                }
            }
            Console.WriteLine("host: no target " + parts[1]);
        }
        else if (parts.Length == 2 && parts[0] == "wait")
        {
            // Lets that much real time pass, a frame's time between frames, as a player would, so that
            // what runs in the background (WWW's downloads) gets the time the wait names.
            int frames = (int)Math.Ceiling(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) / EngineLoop.FrameTime - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(EngineLoop.FrameTime));
            }
        }
        else if (parts.Length >= 2)
        {
            GameObject gobj = GameObject.Find(parts[0]);
            if (gobj == null)
            {
                Console.WriteLine("host: no object " + parts[0]);
            }
            else if (parts.Length == 2)
            {
                gobj.SendMessage(parts[1]);
            }
            else
            {
                gobj.SendMessage(parts[1], parts[2]);
            }
        }
        else
        {
            Console.WriteLine("host: unknown command " + line);
        }
    }
}
