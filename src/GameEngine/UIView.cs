/*
 * Drives the in-game HUD: the score and bomb labels follow Game.Score and Game.Bomb, the moves
 * slider animates through GameAnimator, and charge points fill up toward a bomb bonus. When
 * MovePointToScore is called with a full set of points, Update waits until the displayed points
 * match Game.ChargeCount. It then drains one point per SpeedTime seconds while fading in a bonus
 * icon, flies the icon to BombBonusEnd, grants a bomb and invokes the stored callback. Locking and
 * unlocking the bomb button fades a lock overlay in or out, cancelling any fade already running on
 * it.
 */
using GameEngine.Tweens;
using System;
using UnityEngine;

namespace GameEngine
{
    public class UIView : MonoBehaviour
    {
        [SerializeField]
        private UISlider Moves;

        public UILabel Score;
        public UILabel Bombs;

        public AnimatedAlpha BombLock;
        public AnimatedAlpha HelpButton;
        public UIButton Bomb;

        public Vector3 HidePointBoxPosition;
        public Vector3 ShowPointBoxPosition;

        public Transform PointBox;

        public GameObject[] Points;
        public AnimatedAlpha BombBonus;
        public Vector2 BombBonusStart;
        public Vector2 BombBonusEnd;

        public Animation ShakeBombButton;

        /// <summary>
        /// Charge points currently shown; Update compares this with Game.ChargeCount before the
        /// bonus sequence starts.
        /// </summary>
        private int chargeCount = 0;
        private int lastScore = 0;
        private BaseAnimation _bombAnim = null;

        /// <summary>
        /// Seconds spent removing each charge point during the bonus sequence.
        /// </summary>
        public float SpeedTime = 0.1f;
        bool movePointToScore;
        bool waitMovePoint;
        Action OnMovePointCompelte;

        void Start()
        {
            Game.Score.Subscribe(OnChangeScore);
            Game.Bomb.Subscribe(OnChangeBomb);
        }

        public void HideInterface()
        {
            // Fades the help button from its current alpha to 0 over 0.15 seconds, clears the
            // points and cancels any bonus drain in progress.
            LeanTween.value(gameObject, HelpButton.alpha, 0, 0.15f).setOnUpdate(OnChangeAlpha);

            chargeCount = 0;
            SetCharge(0);
            movePointToScore = false;
        }

        public void ShowInterface()
        {
            LeanTween.value(gameObject, HelpButton.alpha, 1, 0.15f).setOnUpdate(OnChangeAlpha);
        }

        private void HidePointBox()
        {
            PointBox.SetActive(false);
        }

        private void OnChangeAlpha(float value)
        {
            HelpButton.alpha = value;
        }

        public void BlockButtonBomb()
        {
            Bomb.isEnabled = false;
            BombLock.SetActive(true);
            // AlphaAndBreak cancels an unfinished unlock fade so that the two fades do not fight.
            GameAnimator.AlphaAndBreak(BombLock, 0, 1, 0.2f);
        }

        public void UnBlockButtonBomb()
        {
            Bomb.isEnabled = true;
            // The overlay is deactivated only after its fade-out completes.
            GameAnimator.AlphaAndBreak(BombLock, 1, 0, 0.2f).SetOnComplete(() => BombLock.SetActive(false));
            ActiveAnimation.Play(ShakeBombButton, "BombButtonShake", AnimationOrTween.Direction.Forward);
        }

        public void SetMoves(float val)
        {
            // Tweens the slider from its current value over 0.15 seconds; SetMovesInstantly skips
            // the tween.
            GameAnimator.Value(Moves.value, val, 0.15f, OnMovesChange);
        }

        public void SetMovesInstantly(float val)
        {
            Moves.value = val;
        }

        private void OnMovesChange(float val)
        {
            Moves.value = val;
        }

        public void OnChangeScore(int value)
        {
            Score.text = value.ToString();
        }

        public void OnChangeBomb(int value)
        {
            Bombs.text = value.ToString();
        }

        public void SetCharge(int count)
        {
            chargeCount = count;
            // Shows the first count points. Example: count 3 with five points lights indices 0 to
            // 2.
            for (int i = 0; i < Points.Length; i++)
                Points[i].SetActive(i < count);
        }

        public void AddCharge()
        {
            SetCharge(chargeCount + 1);
        }

        public void MovePointToScore(int score, Action onCompelte)
        {
            OnMovePointCompelte = onCompelte;

            // With a full set of points, the callback is held until the bonus sequence in Update
            // finishes; otherwise it runs at once.
            if (Game.ChargeCount >= Points.Length)
                waitMovePoint = true;
            else
                onCompelte();

            return;
        }

        private void UpdateScore(float score)
        {
            Score.text = ((int)score).ToString();
        }

        public void ResetScore()
        {
            lastScore = 0;
            Score.text = "0";
            chargeCount = 0;
            SetCharge(0);
            BombBonus.SetActive(false);
        }

        float moveTime;

        void Update()
        {
            if (movePointToScore)
            {
                // Counts in units of SpeedTime, and subtracting 1 on each step carries the
                // overshoot into the next point.
                moveTime += Time.deltaTime / SpeedTime;

                if (moveTime >= 1)
                {
                    moveTime--;
                    chargeCount--;
                    SetCharge(chargeCount);
                    // The bonus icon fades in as the points drain. Example: five points with two
                    // left gives alpha 0.6.
                    BombBonus.alpha = 1 - (float)chargeCount / Points.Length;

                    if (chargeCount <= 0)
                    {
                        chargeCount = 0;
                        BombBonus.alpha = 1;
                        movePointToScore = false;

                        // Moves from BombBonusStart, set when the sequence began, over 0.25
                        // seconds. The icon fades out during the last 0.1 seconds before the bomb
                        // is awarded.
                        GameAnimator.Move(BombBonus.transform, BombBonusEnd, 0.25f);
                        GameAnimator.Alpha(BombBonus, 0, 0.1f).SetDelay(0.15f).SetOnComplete(AddBombBonus);
                    }
                }
            }

            // Starts the sequence only once the displayed points match the game's charge count, so
            // the last point is visible before draining begins.
            if (waitMovePoint && chargeCount == Game.ChargeCount)
            {
                waitMovePoint = false;
                // A negative start adds 0.1 of SpeedTime before the first point drains; with the
                // default 0.1 that is 0.01 seconds.
                moveTime = -0.1f;
                movePointToScore = true;
                BombBonus.SetActive(true);
                BombBonus.alpha = 0;
                BombBonus.transform.localPosition = BombBonusStart;

                GameSound.Play("bombcomplete", 0.1f);
            }
        }

        void AddBombBonus()
        {
            // Grants the bomb, hides the icon and releases the callback stored by
            // MovePointToScore.
            Game.Bomb.value++;
            BombBonus.SetActive(false);
            OnMovePointCompelte();
        }
    }
}
