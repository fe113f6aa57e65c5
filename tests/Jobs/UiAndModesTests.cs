using System;
using System.IO;
using System.Linq;
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Commands;

namespace Tests.Jobs
{
    public class UiAndModesTests : GameTest
    {
        static string Info()
        {
            return string.Join("\n", All().Where(g => new[]{"automaticWeaponsButton","premiumButton","timeTravelButton","WeaponSlot(Clone)","ManualSlot(Clone)","weaponsScroll","usablesScroll","timeLeft","delayedStartCount","resultPanel","_TryAgain","_GoMenu"}.Contains(g.name))
              .Select(g => g.name + " " + g.activeInHierarchy + " " + (g.GetComponent<Button>() ? g.GetComponent<Button>().interactable.ToString() : "") + " " + (g.GetComponent<TMPro.TextMeshProUGUI>()?.text)));
        }
        [Fact]
        public void Scratch()
        {
            Start("MenuScene", () => PlayerPrefs.SetInt("day", 5));
            var o = Do("click showChallenges", "click startChallenge 2", "wait 1");
            o += "\nMONEY " + PlayerState.GameState.Money + " " + PlayerState.GameState.GetType().Name + " " + PlayerState.GameState.Day + "/" + PlayerState.GameState.Level + "\n";
            o += Info();
            o += Do("wait 3") + Info();
            o += Do("wait 8") + Info();
            o += "\n" + Do("text timeLeft", "text delayedStartCount");
            o += Do("wait 120") + Info() + Do("text _Title");
            File.WriteAllText("/tmp/tD/scratch.txt", Log + "\n----\n" + o);
        }
    }
}
