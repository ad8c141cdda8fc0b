// Stand-in for the Unity engine, written for this project: the player loop that runs frames,
// the console loop, quitting and the reset used by tests.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace StandIn
{
    public static class Player
    {
        static readonly ConcurrentQueue<Action> queued = new ConcurrentQueue<Action>();
        static bool inFrame, quitRequested, focusSent;

        public static bool IsQuitting { get; private set; }

        // Thread-safe: the action runs on the main thread at the start of the next frame.
        public static void MainThread(Action action) => queued.Enqueue(action);

        public static void Frame()
        {
            if (IsQuitting) return;
            inFrame = true;
            Time.NextFrame();
            while (queued.TryDequeue(out Action action))
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            StartNew();
            if (!focusSent) { focusSent = true; Broadcast("OnApplicationFocus", true); }
            foreach (MonoBehaviour mb in Scene.Behaviours())
                if (mb.onEnabled && mb.started) Scene.Send(mb, "Update");
            Scheduler.RunInvokes();
            Scheduler.Resume(false);
            foreach (MonoBehaviour mb in Scene.Behaviours())
                if (mb.onEnabled && mb.started) Scene.Send(mb, "LateUpdate");
            Scheduler.Resume(true);
            Scene.DestroyDue();
            Input.EndFrame();
            inFrame = false;
            if (quitRequested) Quit();
        }

        // Start runs once for each enabled behaviour before its first Update.
        static void StartNew()
        {
            MonoBehaviour[] fresh;
            while ((fresh = Scene.Behaviours().Where(mb => mb.onEnabled && !mb.started).ToArray()).Length > 0)
                foreach (MonoBehaviour mb in fresh)
                    if (mb.onEnabled && !mb.started) { mb.started = true; Scene.Send(mb, "Start"); }
        }

        // One frame, then a sleep to keep about 60 frames per second.
        internal static void Tick()
        {
            float start = Time.realtimeSinceStartup;
            Frame();
            double left = 1 / 60.0 - (Time.realtimeSinceStartup - start);
            if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
        }

        public static void RunFor(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end && !IsQuitting) Tick();
        }

        public static bool RunUntil(Func<bool> condition, float timeout)
        {
            float end = Time.realtimeSinceStartup + timeout;
            while (!condition() && !IsQuitting && Time.realtimeSinceStartup < end) Tick();
            return condition();
        }

        // Frames until quit, running the console commands read from standard input between frames.
        public static void Run()
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            while (!IsQuitting)
            {
                if (lines.TryTake(out string line)) Commands.Execute(line);
                else if (lines.IsCompleted) Application.Quit();
                Tick();
            }
        }

        // Sends a message (e.g. OnApplicationFocus, OnApplicationPause) to every behaviour on an active object.
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Scene.Behaviours()) Scene.Send(mb, message, args);
        }

        internal static void RequestQuit()
        {
            quitRequested = true;
            if (!inFrame) Quit();
        }

        // OnApplicationQuit to all, then the scene is torn down (OnDisable, OnDestroy) and frames stop.
        static void Quit()
        {
            if (IsQuitting) return;
            Broadcast("OnApplicationQuit");
            IsQuitting = true;
            Scene.Clear();
        }

        public static void Reset()
        {
            inFrame = false;
            Scene.Clear();
            Scheduler.Clear();
            queued.Clear();
            Input.Clear();
            quitRequested = IsQuitting = focusSent = false;
        }
    }
}
