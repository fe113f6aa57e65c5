// The start: builds the scenes the engine would load and reads the typed commands from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        // args: [MenuScene|SampleScene] [--save FILE] [--platform NAME]
        public static int Main(string[] args)
        {
            string scene = "MenuScene", save = "save.json";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
                else if (args[i] == "--platform" && i + 1 < args.Length) EngineHost.Platform = Enum.Parse<RuntimePlatform>(args[++i]);
                else if (args[i] == "MenuScene" || args[i] == "SampleScene") scene = args[i];
                else
                {
                    Console.Error.WriteLine("usage: [MenuScene|SampleScene] [--save FILE] [--platform NAME]");
                    return 2;
                }
            }

            EngineHost.PrefsFile = Path.GetFullPath(save);
            GameScenes.Register();
            EngineHost.LoadScene(scene);

            string line;
            while (!Commands.Finished && (line = Console.In.ReadLine()) != null)
            {
                var output = Commands.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }

            if (!Commands.Finished) Commands.Run("quit");
            return 0;
        }
    }

    public static class GameScenes
    {
        // Registers the builders of the two scenes with the engine stand-in.
        public static void Register()
        {
            EngineHost.RegisterScene("MenuScene", MenuScene.Build);
            EngineHost.RegisterScene("SampleScene", SampleScene.Build);
        }
    }
}
