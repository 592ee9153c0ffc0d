// Shared test helpers: each test starts afresh (its own prefs folder, the engine reset, no sign-in or
// server setting), builds scenes through the example host's own tables, steps its frame loop, presses
// buttons the way the host's `click` does and reads what `screen` shows.
using System;
using System.Collections.Generic;
using System.IO;
using ExampleHost;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public static class TestSupport
    {
        static string prefsFolder;

        // A fresh start with no scene loaded yet (set prefs, then Load).
        public static void Fresh()
        {
            if (prefsFolder != null && Directory.Exists(prefsFolder)) Directory.Delete(prefsFolder, true);
            prefsFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SERVER_URL", null);
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", null);
            Engine.OnLog = null;
            Host.Start(prefsFolder, null);
        }

        // Loads the scene through the host's tables and runs its first frame (its Start).
        public static void Load(string scene)
        {
            Host.Load(scene);
            Host.Wait(Engine.FrameStep);
        }

        public static void Run(float seconds) => Host.Wait(seconds);

        // Runs frames until the condition holds, at most some seconds, and asserts that it does.
        public static void RunUntil(Func<bool> condition, float seconds = 6)
        {
            for (float t = 0; t < seconds && !condition(); t += Engine.FrameStep) Run(Engine.FrameStep);
            Assert.True(condition());
        }
        public static void Click(string classMethod, string arg = null) => Host.Click(classMethod, arg);
        public static string Screen() => Host.Screen();
        public static string Scene => Engine.ActiveScene;
        public static bool Shown(string objectName) => Host.Named(objectName) is GameObject go && Engine.IsActive(go);
        public static IReadOnlyList<(string Title, string Message)> Popups => StandIn.Popups.Shown;

        // Starts the server stand-in on a free loopback port and points SERVER_URL at it.
        public static StandIn.GameServer StartServer()
        {
            var server = new StandIn.GameServer(0);
            Environment.SetEnvironmentVariable("SERVER_URL", server.Url);
            return server;   // tests dispose it
        }
    }
}
