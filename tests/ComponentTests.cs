using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ComponentTests
    {
        [Fact]
        public void PrefsAreWrittenEveryFiveSecondsAndOnQuit()
        {
            var prefs = Harness.NewPrefs();
            var player = Harness.Start(prefs);
            // No prefs file exists at first. It appears after five seconds of play, and quit
            // writes it again, so the sound change is kept.
            Assert.False(File.Exists(prefs));
            player.Run("wait 5");
            Assert.Contains("int\tstarted\t1", File.ReadAllLines(prefs));

            player.Run("sound");
            player.Run("quit");
            Assert.Contains("int\tsound\t0", File.ReadAllLines(prefs));
        }

        [Fact]
        public void BombCountChangedByHandReadsZero()
        {
            var prefs = Harness.NewPrefs();
            var player = Harness.Start(prefs);
            player.Run("close");
            player.Run("bomb");
            player.Run("quit");
            player = Harness.Start(prefs);
            Assert.Equal("9", player.Field("bombs"));
            player.Run("quit");

            var lines = File.ReadAllLines(prefs);
            var bomb = lines.Single(l => l.StartsWith("int\tbomb\t")).Split('\t');
            // Only the bomb line is edited, raised by one. The game must then read 0 bombs, not
            // the edited value.
            File.WriteAllLines(prefs, lines.Select(l => l.StartsWith("int\tbomb\t") ? "int\tbomb\t" + (int.Parse(bomb[2]) + 1) : l));
            Assert.Equal("0", Harness.Start(prefs).Field("bombs"));
        }

        [Fact]
        public void LabelsScreenshotAndViewport()
        {
            var player = Harness.Start(Harness.NewPrefs());
            Assert.Equal("49", player.Scene.Fps.text);
            Assert.Equal("1.0.0", player.Scene.Version.text);
            Assert.Equal("viewport (x:0.13, y:0.34, width:0.74, height:0.31) size 0.31", player.Line("viewport"));
            player.Run("close");
            Assert.Null(player.Line("viewport"));

            var folder = Directory.CreateTempSubdirectory().FullName;
            // Screenshots land in a Screens folder beside the data path, so dataPath is pointed
            // into a fresh temp folder first.
            Application.dataPath = Path.Combine(folder, "Assets");
            player.Run("key P");
            Assert.Matches(@"^screen_1080x1920_\d+\.png$", Path.GetFileName(Directory.GetFiles(Path.Combine(folder, "Screens")).Single()));
        }

        [Fact]
        public void WindowsPlayTheirClipEachTimeTheyOpen()
        {
            var player = Harness.Start(Harness.NewPrefs());
            player.Run("close");
            Assert.Contains("GameOver.WindowShow", player.Run("new"));
            // Closing the window and opening it again must play the clip a second time, not only
            // on the first opening.
            player.Run("cancel");
            Assert.Contains("GameOver.WindowShow", player.Run("new"));
        }

        [Fact]
        public void SliderFollowsItsAnimatedValue()
        {
            var player = Harness.Start(Harness.NewPrefs());
            player.Scene.ChargeBar.value = 0.4f;
            // After 0.1 s the slider must hold exactly the value that was set.
            player.Run("wait 0.1");
            Assert.Equal(0.4f, player.Scene.ChargeBar.slider.value);
        }

        [Fact]
        public void ButtonsPlayTheirSoundGroup()
        {
            var player = Harness.Start(Harness.NewPrefs());
            Assert.Contains("sounds: click", player.Run("next"));
        }
    }
}
