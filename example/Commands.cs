// The typed commands of the start: each line drives the running scene and returns what it prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Commands
    {
        // Set by "quit": the app has quit and the program should end.
        public static bool Finished { get; private set; }

        public static string Run(string line)
        {
            var p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#")) return "";
            try
            {
                switch (p[0])
                {
                    case "wait":
                        EngineHost.Run(Number(p[1]));
                        return "";
                    case "click":
                        return Click(p[1], Index(p, 2));
                    case "tap":
                        EngineHost.Press(new Vector3(Number(p[1]), Number(p[2]), 0));
                        return "";
                    case "slide":
                        return Slide(p[1], Number(p[2]), Index(p, 3));
                    case "text":
                        return Text(p[1], Index(p, 2));
                    case "where":
                        return Where(p[1]);
                    case "pause":
                        EngineHost.Pause();
                        return "";
                    case "resume":
                        EngineHost.Resume();
                        return "";
                    case "quit":
                        EngineHost.Quit();
                        Finished = true;
                        return "";
                    default:
                        return "unknown command: " + line.Trim();
                }
            }
            catch (IndexOutOfRangeException)
            {
                return "missing argument: " + line.Trim();
            }
            catch (FormatException)
            {
                return "not a number: " + line.Trim();
            }
            catch (Exception e)
            {
                return e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            }
        }

        // Runs each line in turn; returns everything the commands printed.
        public static string RunAll(params string[] lines)
        {
            var sb = new StringBuilder();
            foreach (var line in lines)
            {
                var output = Run(line);
                if (output.Length > 0) sb.AppendLine(output);
            }
            return sb.ToString();
        }

        // Runs a frame (pending Starts), presses the Button of the N-th active object named NAME, runs a frame.
        static string Click(string name, int n)
        {
            EngineHost.Step();
            var go = Find(name, n, true);
            if (!go) return $"no active {name} #{n}";
            var button = go.GetComponent<Button>();
            if (!button) return $"{name} #{n} has no button";
            if (!button.interactable || !button.enabled) return $"{name} #{n} is not interactable";
            button.OnPointerClick(new PointerEventData(EventSystem.current));
            EngineHost.Step();
            return "";
        }

        static string Slide(string name, float value, int n)
        {
            EngineHost.Step();
            var go = Find(name, n, true);
            if (!go) return $"no active {name} #{n}";
            var slider = go.GetComponent<Slider>();
            if (!slider) return $"{name} #{n} has no slider";
            slider.value = value;
            EngineHost.Step();
            return "";
        }

        // The text of the N-th object named NAME (shown or hidden).
        static string Text(string name, int n)
        {
            var go = Find(name, n, false);
            if (!go) return $"no {name} #{n}";
            var text = go.GetComponent<Text>() ? go.GetComponent<Text>().text
                : go.GetComponent<TextMeshProUGUI>() ? go.GetComponent<TextMeshProUGUI>().text
                : null;
            if (text == null) return $"{name} #{n} has no text";
            return $"{name}: {text}" + (go.activeInHierarchy ? "" : " (hidden)");
        }

        static string Where(string name)
        {
            var found = All().Where(g => g.name == name).ToList();
            if (found.Count == 0) return "no " + name;
            return string.Join("\n", found.Select((g, i) =>
            {
                var p = g.transform.position;
                var parent = g.transform.parent;
                return string.Format(CultureInfo.InvariantCulture, "{0} #{1}: ({2:0.##}, {3:0.##}, {4:0.##}) {5}{6}",
                    name, i + 1, p.x, p.y, p.z,
                    g.activeInHierarchy ? "active" : g.activeSelf ? "hidden" : "inactive",
                    parent ? ", child " + g.transform.GetSiblingIndex() + " of " + parent.name : "");
            }));
        }

        public static GameObject Find(string name, int n = 1, bool activeOnly = true)
            => All().Where(g => g.name == name && (!activeOnly || g.activeInHierarchy)).Skip(n - 1).FirstOrDefault();

        // Every object of the scene in hierarchy order: the built roots in order, then other active roots.
        public static IEnumerable<GameObject> All()
        {
            var roots = Kit.Roots.ToList();
            foreach (var t in Object.FindObjectsOfType<Transform>())
                if (!t.parent && !roots.Contains(t.gameObject)) roots.Add(t.gameObject);
            var result = new List<GameObject>();
            foreach (var r in roots) Walk(r.transform, result);
            return result;
        }

        static void Walk(Transform t, List<GameObject> result)
        {
            if (!t) return;
            result.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), result);
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static int Index(string[] p, int at) => p.Length > at ? int.Parse(p[at], CultureInfo.InvariantCulture) : 1;
    }
}
