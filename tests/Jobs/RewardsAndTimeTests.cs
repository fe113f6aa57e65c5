using System;
using System.IO;
using Example;
using HamsterZombies;
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Tests.Jobs
{
    public class RewardsAndTimeTests : GameTest
    {
        static void Out(string s) => File.AppendAllText("/tmp/tC/out.txt", s + "\n");

        [Fact]
        public void Seeds()
        {
            for (int s = 0; s < 30; s++) { var r = new System.Random(s); Out($"seed {s}: {r.Next(0, 100)} {r.Next(5, 10)}"); }
        }

        [Fact]
        public void Explore14()
        {
            Start("SampleScene");
            for (int i = 0; i < 15; i++)
            {
                Do("wait 5");
                var a = Commands.Find("adsButton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                Out($"t={i * 5 + 5} pulse {a.IsName("ShowAdButton")} day {PlayerState.GameState.Day}");
            }
            UnityEngine.Random.InitState(3);
            Out(Do("click adsButton", "text adsBonusInfo", "text adsButttonText", "where adsDialog", "click getBonusButton", "where adsDialog", "wait 2", "where newBonusMark", "where bonusesHint",
                "click openBonusesButton", "where bonusesWindow", "text bonusDesc", "where startButton", "click startButton", "wait 3", "text remainingTime", "where damageBonusIndicator", "where newBonusMark"));
            Out(Log.ToString().Substring(Math.Max(0, Log.ToString().Length - 3000)));
        }
    }
}
