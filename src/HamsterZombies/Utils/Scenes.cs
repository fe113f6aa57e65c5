/*
 * Starts an asynchronous scene load in Single mode, which replaces the scenes already loaded, and
 * returns the load operation. It first stores the given parameter dictionary in a static field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HamsterZombies.Utils
{
    public static class Scenes
    {
        /// <summary>
        /// Holds the dictionary from the most recent LoadAsync call; each call overwrites it, with
        /// null if no dictionary is given.
        /// </summary>
        private static Dictionary<string, string> parameters;

        public static AsyncOperation LoadAsync(string sceneName, Dictionary<string, string> parameters = null)
        {
            Scenes.parameters = parameters;
            return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }
    }
}
