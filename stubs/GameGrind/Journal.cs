// Stand-in for an achievement library (GameGrind): a journal counting progress per achievement, granting each once at its goal.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace GameGrind
{
    public class Achievement
    {
        public string name;
        public int goal;
        public int points;
    }

    public static class AchievementEvents
    {
        public static event Action<Achievement> OnAchievementGrant;
        public static event Action<Achievement> OnAchievmentRewardGrant;

        internal static void Grant(Achievement achievement)
        {
            OnAchievementGrant?.Invoke(achievement);
            OnAchievmentRewardGrant?.Invoke(achievement);
        }
    }

    // Progress lives in PlayerPrefs (one int per achievement), so it is saved with them.
    public static class Journal
    {
        private const string KeyPrefix = "Journal.";
        private static Dictionary<string, Achievement> definitions;
        private static string loadedFrom;

        // The definitions ship with the game: achievements.json under Application.dataPath.
        private static Dictionary<string, Achievement> Definitions
        {
            get
            {
                var path = Path.Combine(Application.dataPath, "achievements.json");
                if (definitions == null || loadedFrom != path)
                {
                    definitions = new Dictionary<string, Achievement>();
                    foreach (var a in JsonConvert.DeserializeObject<List<Achievement>>(File.ReadAllText(path)))
                        definitions[a.name] = a;
                    loadedFrom = path;
                }
                return definitions;
            }
        }

        public static void Increment(string name, int amount)
        {
            var achievement = Definitions[name];
            int progress = PlayerPrefs.GetInt(KeyPrefix + name, 0);
            if (progress >= achievement.goal) return;
            progress = Math.Min(progress + amount, achievement.goal);
            PlayerPrefs.SetInt(KeyPrefix + name, progress);
            if (progress >= achievement.goal)
            {
                Debug.Log("Achievement granted: " + name + " (" + achievement.points + " points)");
                AchievementEvents.Grant(achievement);
            }
        }

        // Progress is written to PlayerPrefs as it changes; the engine writes them out.
        public static void Save() { }

        public static void DeleteSave()
        {
            foreach (var name in Definitions.Keys) PlayerPrefs.SetInt(KeyPrefix + name, 0);
        }
    }
}
