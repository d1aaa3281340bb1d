using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the menu as a user would find it and plays it by object names.
    /// </summary>
    static class Game
    {
        static bool registered = false;

        /// <summary>
        /// firstRun: empty prefs, as on a new install (the UI tutorial runs). Otherwise a player
        /// past the tutorial with what a first start left (1000 money, 0 premium, 50 fuel); seed
        /// then changes the prefs before the scene loads.
        /// </summary>
        public static void Start(bool firstRun = false, Action seed = null)
        {
            if (!registered)
            {
                Player.Scenes.RegisterAll();
                registered = true;
            }
            EngineHost.Reset();

            // Static state that outlives a scene in one process: back to the values of a launch.
            foreach (var mission in MissionList.items)
            {
                mission.state = mission.id <= 3 ? MissionList.MissionState.Open : MissionList.MissionState.Locked;
            }
            foreach (var weapon in WeaponList.items)
            {
                weapon.buyed = false;
            }
            Constants.defaultWindow = Constants.Window.Start;
            Constants.defaultStage = Constants.Stage.Hangar;
            Constants.currentScene = 0;
            Constants.shopStage = Constants.ShopStages.Money;
            WindowsManager.currentWindow = Constants.Window.Start;
            WindowsManager.currentStage = Constants.Stage.Hangar;
            BuyerManager.buyId = 0;
            ShopWindow.lastBuyedItem = null;
            TutorController.tutorText.Clear();
            Dordevel.Purchasing.Purchaser.payForTests = false;

            if (!firstRun)
            {
                PlayerInfo.Set("firststart", 0);
                PlayerInfo.Set("migration", 0);
                PlayerInfo.Set(PlayerInfo.Param.Money, 1000);
                PlayerInfo.Set(PlayerInfo.Param.PremiumMoney, 0);
                PlayerInfo.Set(PlayerInfo.Param.CurrentFuel, 50);
                PlayerPrefs.SetInt("tutor", 6);
            }
            seed?.Invoke();
            EngineHost.LoadScene("UI");
            EngineHost.Step();
        }

        /// <summary>
        /// Finds an object as the console player reads names ("a/b/c"); null when there is none.
        /// </summary>
        public static GameObject Find(string path) => Player.Program.Find(path);

        public static bool Shown(string path) => Find(path) != null;

        /// <summary>
        /// Clicks the button at path, asserts that it took the click, then runs two frames.
        /// </summary>
        public static void Click(string path)
        {
            var target = Find(path);
            Assert.True(target != null, "no active object: " + path);
            Assert.True(EngineHost.Click(target), "not clickable: " + path);
            EngineHost.Step(2);
        }

        public static void Key(KeyCode key)
        {
            EngineHost.PressKey(key);
            EngineHost.Step(2);
        }

        /// <summary>
        /// The text at path as the user reads it: rich-text tags (and the hidden head AutoText
        /// keeps room for) dropped.
        /// </summary>
        public static string Text(string path)
        {
            var target = Find(path);
            Assert.True(target != null, "no active object: " + path);
            var component = target.GetComponent<Text>();
            if (!component.enabled)
                return "";
            var text = component.text;
            text = System.Text.RegularExpressions.Regex.Replace(text, "<color=#ffffff00>.*?</color>", "");
            return System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", "");
        }

        public static string[] Children(string path)
        {
            var target = Find(path);
            Assert.True(target != null, "no active object: " + path);
            return target.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        }

        public static bool Logged(string line) => EngineHost.Log.Contains(line);

        public static int Count(string line) => EngineHost.Log.Count(l => l == line);

        public static void NoErrors()
        {
            var errors = EngineHost.Log.Where(l => l.StartsWith("Exception:") || l.StartsWith("Error:")).ToArray();
            Assert.True(errors.Length == 0, string.Join("\n", errors));
        }
    }
}
