/*
 * Opens the GameOver window and fills its labels. The restart flag picks the new-game title and
 * shows a cancel button; otherwise it reads as a finished game.
 */
using UnityEngine;

namespace GameEngine
{
    public class GameOverWindow : BaseWindow
    {
        public UILabel Title;
        public UILabel Score;
        public UILabel BestScore;
        public UILabel UsedBombs;
        public UILabel GameTime;
        public GameObject CancelButton;

        public static void Show(bool restart, int score, int bestscore, int usedbombs, int gametime)
        {
            // Splits seconds into h:mm:ss; for example, 3725 gives 1:02:05. Hours are not padded.
            int h = gametime / (60 * 60);
            int m = ( gametime - h * 60 * 60) / 60;
            int s = gametime - h * 60 * 60 - m * 60;
            GameOverWindow window = UI.ShowWindow<GameOverWindow>("GameOver", false);
            window.Title.text = restart ? "NEW GAME?" : "GAME OVER";
            window.Score.text = score.ToString();
            window.BestScore.text = "Best score: " + bestscore;
            window.UsedBombs.text = "Used bombs: " + usedbombs;
            window.GameTime.text = string.Format("Game time: {0}:{1}:{2}", h, m.ToString("00"), s.ToString("00"));

            window.CancelButton.SetActive(restart);
        }
    }
}
