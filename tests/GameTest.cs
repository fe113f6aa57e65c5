using System;
using System.IO;
using Example;
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Tests
{
    // Each test starts from a fresh engine and a fresh save, with the example's scenes registered.
    public abstract class GameTest : IDisposable
    {
        private readonly TextWriter console = Console.Out;

        // What the game logged (and the commands printed) during the test.
        protected readonly StringWriter Log = new StringWriter();

        protected GameTest()
        {
            Console.SetOut(Log);
            EngineHost.Reset();
            Advertisement.HostResult = ShowResult.Finished;
            PlayerState.GameState = new GameState();
            PlayerState.DefeatedCats.Clear();
            PlayerState.CurrentChallenge = null;
            PlayerState.Load();
            GameScenes.Register();
        }

        // Loads a scene after writing the given PlayerPrefs, as a save file would hold them.
        protected static void Start(string scene, Action prefs = null)
        {
            prefs?.Invoke();
            PlayerState.Load();
            EngineHost.LoadScene(scene);
        }

        protected static string Do(params string[] lines) => Commands.RunAll(lines);

        // Whether the N-th object named NAME, shown or hidden, is active in the hierarchy.
        protected static bool Shown(string name, int n = 1) => Commands.Find(name, n, false).activeInHierarchy;

        // Waits in steps of 0.1 s of game time until the condition holds (at most the given time).
        protected static bool WaitFor(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += 0.1f) Do("wait 0.1");
            return done();
        }

        public void Dispose() => Console.SetOut(console);
    }
}
