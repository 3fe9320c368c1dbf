// Stand-in for the ShareREC screen-recorder SDK (namespace cn.sharerec): the recorder's state and events,
// and its local videos, which are placeholder files in Application.persistentDataPath/ShareREC named <id>.mp4.
// Written from the project's calls.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace cn.sharerec
{
    public static class ShareREC
    {
        enum State { Idle, Recording, Paused }
        static State state;

        public static event Action OnRecorderStartingHandler, OnRecorderStartedHandler, OnRecorderPausingHandler,
            OnRecorderPausedHandler, OnRecorderResumingHandler, OnRecorderResumedHandler,
            OnRecorderStoppingHandler, OnRecorderStoppedHandler, OnErrorHandler;

        static ShareREC()
        {
            EngineLoop.Resetting += () =>
            {
                state = State.Idle;
                OnRecorderStartingHandler = OnRecorderStartedHandler = OnRecorderPausingHandler = OnRecorderPausedHandler =
                    OnRecorderResumingHandler = OnRecorderResumedHandler = OnRecorderStoppingHandler = OnRecorderStoppedHandler = OnErrorHandler = null;
            };
        }

        static void Raise(string what, Action handler)
        {
            Debug.Log("ShareREC " + what);
            if (handler != null) handler();
        }

        static void Error(string why) { Raise("error: " + why, OnErrorHandler); }

        static string Folder { get { return Path.Combine(Application.persistentDataPath, "ShareREC"); } }

        /// <summary>Starts recording, or resumes when paused; an error while recording.</summary>
        public static void StartRecorder()
        {
            if (state == State.Recording) { Error("already recording"); return; }
            bool resume = state == State.Paused;
            Raise(resume ? "resuming" : "starting", resume ? OnRecorderResumingHandler : OnRecorderStartingHandler);
            state = State.Recording;
            Raise(resume ? "resumed" : "started", resume ? OnRecorderResumedHandler : OnRecorderStartedHandler);
        }

        public static void PauseRecorder()
        {
            if (state != State.Recording) { Error("pause while not recording"); return; }
            Raise("pausing", OnRecorderPausingHandler);
            state = State.Paused;
            Raise("paused", OnRecorderPausedHandler);
        }

        /// <summary>Stops and keeps the video under a new id.</summary>
        public static void StopRecorder()
        {
            if (state == State.Idle) { Error("stop while not recording"); return; }
            Raise("stopping", OnRecorderStoppingHandler);
            state = State.Idle;
            long[] ids = ListLocalVideos();
            long id = ids.Length == 0 ? 1 : ids[ids.Length - 1] + 1;
            Directory.CreateDirectory(Folder);
            // Writes a one-line text file named <id>.mp4 that holds only the id and mic setting,
            // where the real SDK saves an actual screen recording.
            File.WriteAllText(Path.Combine(Folder, id + ".mp4"),
                "ShareREC placeholder video " + id + ", mic " + (ShareRECImpl.MicOn ? "on" : "off") + "\n");
            Raise("stopped, video " + id, OnRecorderStoppedHandler);
        }

        /// <summary>The ids of the local videos, oldest first.</summary>
        public static long[] ListLocalVideos()
        {
            if (!Directory.Exists(Folder)) return new long[0];
            long id;
            return Directory.GetFiles(Folder, "*.mp4")
                .Select(f => long.TryParse(Path.GetFileNameWithoutExtension(f), out id) ? id : -1)
                .Where(i => i > 0).OrderBy(i => i).ToArray();
        }

        public static string GetLocalVideoPath(long videoId)
        {
            string path = Path.Combine(Folder, videoId + ".mp4");
            return File.Exists(path) ? path : null;
        }

        public static void ShowVideoCenter()
        {
            // Only logs the video count, whereas the real SDK opens its video center screen.
            Debug.Log("ShareREC video center shown with " + ListLocalVideos().Length + " videos");
        }
    }

    public static class ShareRECImpl
    {
        internal static bool MicOn;
        static ShareRECImpl() { EngineLoop.Resetting += () => MicOn = false; }

        public static void SetRecordAudioFromMicTurnOn(bool turnOn)
        {
            MicOn = turnOn;
            Debug.Log("ShareREC record audio from mic: " + (turnOn ? "on" : "off"));
        }
    }
}
