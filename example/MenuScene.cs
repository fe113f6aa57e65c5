// The menu scene as the engine's scene file would hold it: the camera and the menu with its challenges list.
using HamsterZombies.UI;
using HamsterZombies.UI.Challenges;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    public static class MenuScene
    {
        public static void Build()
        {
            Kit.Begin();
            var camera = Obj("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Obj("EventSystem").AddComponent<EventSystem>();

            var canvas = Ui("Canvas", null).transform;
            var menu = Ui("menu", canvas).AddComponent<MenuController>();
            var challenges = Ui("challengesList", canvas, false).AddComponent<ChallengesController>();
            var loading = Ui("_LoadingScreen", canvas, false).AddComponent<LoadingCanvas>();
            Fill(loading);

            Set(menu, "startGame", Widget<Button>("startGame", menu.transform));
            Set(menu, "showChallenges", Widget<Button>("showChallenges", menu.transform));
            Set(menu, "challengesList", challenges.transform);
            Set(menu, "_LoadingScreen", loading);

            // The list holds the close button, then one panel per challenge.
            Set(challenges, "_MenuController", menu);
            Set(challenges, "panelPrefab", Assets.ChallengePanel());
            Set(challenges, "challengesList", challenges.transform);
            Set(challenges, "closeButton", Widget<Button>("closeButton", challenges.transform));
        }
    }
}
