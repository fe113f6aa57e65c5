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

        public void Dispose() => Console.SetOut(console);
    }
}
