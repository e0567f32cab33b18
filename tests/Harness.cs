using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ConsolePlayer;
using GameEngine;
using GameEngine.Billing;
using GameEngine.DataBase.Promo;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine stand-in and the game's statics are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the player's scene as a new start of the program would.</summary>
    static class Harness
    {
        public static string NewPrefs()
        {
            return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        }

        /// <summary>
        /// Ends the running scene, clears the game's static values as a new process would, and
        /// starts the player on the prefs file. The server address answers nothing unless given.
        /// </summary>
        public static Player Start(string prefs, string server = "http://127.0.0.1:9/")
        {
            Engine.Quit();
            Engine.Log.Clear();
            PlayerPrefs.FilePath = prefs;
            foreach (var value in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.GetValue(null)))
            {
                var loaded = value?.GetType().GetField("_loaded", BindingFlags.NonPublic | BindingFlags.Instance);
                if (loaded != null) loaded.SetValue(value, false);
            }
            foreach (var field in new[] { "OnIAPSuccess", "OnIAPFailed" })
                typeof(IAPManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(Promo).GetField("codes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            StandInStore.Paid = false;
            StandInStore.Failure = PurchaseFailureReason.PaymentDeclined;
            UnityEngine.Random.InitState(1);
            var player = new Player(server);
            player.Start();
            return player;
        }

        /// <summary>
        /// A later start that resumes this saved game: rows top to bottom, '.' empty, 1-7, '#'
        /// lock, '%' broken lock; next also takes '*' for a bomb.
        /// </summary>
        public static Player Resume(char next, int moves, params string[] rows)
        {
            var map = new byte[65];
            map[0] = 1;
            for (int r = 0; r < 7; r++)
                for (int c = 0; c < 7; c++)
                    map[1 + c * 7 + r] = Type(rows[r][c]);
            map[50] = (byte)moves;
            map[51] = Type(next);
            var prefs = NewPrefs();
            PlayerPrefs.FilePath = prefs;
            PlayerPrefs.SetInt("started", 1);
            PlayerPrefs.SetString("battle", Convert.ToBase64String(map));
            PlayerPrefs.Save();
            return Start(prefs);
        }

        static byte Type(char cell)
        {
            return (byte)(cell == '.' ? 0 : cell == '#' ? 8 : cell == '%' ? 10 : cell == '*' ? 9 : cell - '0');
        }

        /// <summary>The board as printed, a string a row.</summary>
        public static string[] Board(this Player player)
        {
            return player.Screen().Split('\n').Skip(2).Take(7).Select(l => l.Substring(2).Replace(" ", "")).ToArray();
        }

        public static string Line(this Player player, string start)
        {
            return player.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(start));
        }

        public static string Field(this Player player, string name)
        {
            var words = player.Screen().Split('\n')[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words[Array.IndexOf(words, name) + 1];
        }
    }
}
