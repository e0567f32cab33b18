using GameEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        static readonly string[] StartBoard = { ".......", ".......", ".......", "#.....#", "##...##", "###.###", "#######" };

        [Fact]
        public void FirstStartDealsLocksAndHelpLaterStartsCountLaunches()
        {
            var prefs = Harness.NewPrefs();
            var player = Harness.Start(prefs);
            // The first launch deals the start board and opens help on page 1. The second launch
            // shows no help, and the launch count in prefs goes from 1 to 2.
            Assert.Equal(StartBoard, player.Board());
            Assert.Equal("[help] page 1/3", player.Line("[help]"));
            Assert.NotEqual("next -", player.Line("next"));

            player.Run("quit");
            player = Harness.Start(prefs);
            Assert.Null(player.Line("[help]"));
            Assert.Equal(2, PlayerPrefs.GetInt("started"));
        }

        [Fact]
        public void DropDragAndFullColumn()
        {
            var player = Harness.Resume('5', 10, "#......", "#......", "#......", "#......", "#......", "#......", "#......");
            // Column 0 is full, so the drop is refused: the 5 stays next and all ten moves remain.
            player.Run("drop 0");
            Assert.Equal("#......", player.Board()[0]);
            Assert.Equal("next 5", player.Line("next"));
            Assert.Equal("----------", player.Field("moves"));

            // A drag from column 0 to column 3 drops the 5 there, at the bottom. It uses one move,
            // so one of the ten dashes becomes #.
            player.Run("drag 0 3");
            Assert.Equal("#..5...", player.Board()[6]);
            Assert.Equal("#---------", player.Field("moves"));
        }

        [Fact]
        public void ExplosionsChainRaiseTheBonusAndBreakLocksInTwoSteps()
        {
            // The 2 fills column 1 to five boxes, so the 5 at its bottom explodes; the 3 falls into
            // row 6, which holds three boxes, and explodes in turn. The lock beside both opens.
            var player = Harness.Resume('2', 10, ".......", ".......", ".......", ".6.....", ".7.....", ".3.....", "75#....");
            var output = player.Run("drop 1");
            var board = player.Board();
            Assert.Equal(".2.....", board[4]);
            Assert.Equal(".6.....", board[5]);
            Assert.Matches(@"^77[1-7]\.{4}$", board[6]);
            Assert.Equal("3", player.Field("score"));
            Assert.Equal("**---", player.Field("charge"));
            Assert.Contains("destroy", output);
        }

        [Fact]
        public void PushRaisesEveryBoxAndUnlocksTheBomb()
        {
            // With 1 in place of 10, this drop triggers the push. Every box rises a row, a full
            // row of # comes in at the bottom, the bomb button is ready again, and the moves are
            // back to ten.
            var player = Harness.Resume('5', 1, ".......", ".......", ".......", ".......", ".......", ".......", "#......");
            player.Run("bomb");
            Assert.Equal("locked", player.Field("button"));
            var output = player.Run("drop 3");
            Assert.Equal("#......", player.Board()[5]);
            Assert.Equal("#######", player.Board()[6]);
            Assert.Equal("ready", player.Field("button"));
            Assert.Equal("----------", player.Field("moves"));
            Assert.Contains("push", output);
        }

        [Fact]
        public void GameOverKeepsTheBestScoreAndStartsANewGame()
        {
            // Column 0 is already full when the push comes, so the game ends. The best score is
            // written to prefs before the window is answered.
            var player = Harness.Resume('1', 1, "#......", "#......", "#......", "#......", "#......", "#......", "#......");
            player.Run("drop 3");
            var window = player.Line("[window]");
            Assert.StartsWith("[window] GAME OVER | 1 | Best score: 1 | Used bombs: 0 | Game time: 0:00:", window);
            Assert.EndsWith("[yes]", window);
            Assert.Equal(1, PlayerPrefs.GetInt("best"));

            // The game-over window shows no Cancel button, so only yes leads on, to a fresh start
            // board.
            Assert.StartsWith("not shown: Cancel", player.Run("cancel"));
            player.Run("yes");
            Assert.Null(player.Line("[window]"));
            Assert.Equal(StartBoard, player.Board());
        }

        [Fact]
        public void BombSwapsOnceExplodesOnLandingAndHitsItsNeighbours()
        {
            // The bomb stops on the 4 at column 1. The 4 goes and the lock to its left cracks from
            // # to %, while the diagonal # and % stay as they were.
            var player = Harness.Resume('5', 10, ".......", ".......", ".......", ".......", ".......", "#......", "#4%....");
            player.Run("bomb");
            Assert.Equal("next *", player.Line("next"));
            Assert.Equal("9", player.Field("bombs"));
            // Only one swap per piece: a second press reports the button disabled.
            Assert.StartsWith("disabled: BombButton", player.Run("bomb"));

            player.Run("drop 1");
            Assert.Equal("%......", player.Board()[5]);
            Assert.Equal("#.%....", player.Board()[6]);
            Assert.Equal("locked", player.Field("button"));

            player = Harness.Resume('5', 10, StartBoard);
            // With no bombs left, pressing bomb leaves the next piece as it was.
            Game.Bomb.value = 0;
            player.Run("bomb");
            Assert.Equal("next 5", player.Line("next"));
        }

        [Fact]
        public void FullChargeBarGivesABonusBomb()
        {
            // The bomb and its three neighbours, then the 2 that falls into column 2: five points.
            var player = Harness.Resume('5', 10, ".......", ".......", ".......", ".......", "..2....", "..6.6..", "..777..");
            player.Run("bomb");
            player.Run("drop 3");
            Assert.Equal("..7.7..", player.Board()[6]);
            // Using the bomb takes the count from 10 to 9, and the full charge bar gives one back,
            // so 10.
            Assert.Equal("10", player.Field("bombs"));
            Assert.Equal("6", player.Field("score"));
        }

        [Fact]
        public void NewGameAsksFirst()
        {
            var player = Harness.Resume('3', 10, ".......", ".......", ".......", ".......", ".......", ".......", "5......");
            player.Run("new");
            Assert.StartsWith("[window] NEW GAME? | 0 | Best score: 0 |", player.Line("[window]"));
            // Cancel closes the question and keeps the board as it was. Only yes deals the start
            // board.
            player.Run("cancel");
            Assert.Null(player.Line("[window]"));
            Assert.Equal("5......", player.Board()[6]);

            player.Run("new");
            player.Run("yes");
            Assert.Equal(StartBoard, player.Board());
        }

        [Fact]
        public void SoundTurnsOffAndOnAndIsKept()
        {
            var prefs = Harness.NewPrefs();
            var player = Harness.Start(prefs);
            // Muting plays no click, because the volume is already 0. The mute is kept across a
            // restart, and unmuting plays the click again at volume 1.
            Assert.DoesNotContain("sounds:", player.Run("sound"));
            Assert.Equal("Buttons_Mute", player.Field("sound"));
            Assert.Equal(0, AudioListener.volume);

            player = Harness.Start(prefs);
            Assert.Equal("Buttons_Mute", player.Field("sound"));
            Assert.Contains("sounds: click", player.Run("sound"));
            Assert.Equal("Buttons_Sound", player.Field("sound"));
            Assert.Equal(1, AudioListener.volume);
        }

        [Fact]
        public void EveryTurnIsSavedAndResumed()
        {
            var prefs = Harness.NewPrefs();
            var player = Harness.Start(prefs);
            player.Run("close");
            player.Run("bomb");
            player.Run("drop 3");
            player.Run("drop 2");
            var before = player.Screen();

            player = Harness.Start(prefs);
            // Each turn is saved as it is played, so a restart shows the same screen. The
            // used-bomb count survives too.
            Assert.Equal(before, player.Screen());
            player.Run("new");
            Assert.Contains("Used bombs: 1", player.Line("[window]"));
        }

        [Fact]
        public void HelpPagesWrapAround()
        {
            var player = Harness.Start(Harness.NewPrefs());
            // Going back from page 1 wraps to page 3, and two steps forward reach page 2 (3 → 1 →
            // 2). Help reopens on the page where it was closed.
            player.Run("prev");
            Assert.Equal("[help] page 3/3", player.Line("[help]"));
            player.Run("next");
            player.Run("next");
            Assert.Equal("[help] page 2/3", player.Line("[help]"));
            player.Run("close");
            Assert.Null(player.Line("[help]"));
            player.Run("help");
            Assert.Equal("[help] page 2/3", player.Line("[help]"));
        }

        [Fact]
        public void DestroyBoxMenuItemSettlesTheBoard()
        {
            var player = Harness.Resume('5', 10, ".......", ".......", ".......", ".......", ".6.....", ".2.....", ".5#....");
            player.Run("destroy 1 6");
            // Removing the box lets what stood above it fall, so the 6 from row 4 ends at the
            // bottom of column 1.
            Assert.Equal(".6#....", player.Board()[6]);
            Assert.Equal("1", player.Field("score"));
        }
    }
}
