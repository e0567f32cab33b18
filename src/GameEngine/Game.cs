/*
 * Drives a column-drop number puzzle on a 7 by 7 Desk. The player aims a pending box at a column
 * and it falls; boxes matching the row and column rule then explode, damage their neighbours and
 * let others fall, repeating until nothing moves. updateBoxCount counts animations still running,
 * and each one ends by calling CheckBoxLine, which evaluates the board only when the count reaches
 * zero; input is refused while it is non-zero. Every C_MAX_MOVES drops the board is pushed up a
 * row with a blocked row added at the bottom, and a push that cannot fit ends the game. After each
 * turn the whole state is saved to a Base64 preference that Start resumes from.
 */
using System;
using System.Collections.Generic;
using GameEngine;
using GameEngine.DataBase.UnityPlayerPrefs;
using GameEngine.DataBase.Values;
using UnityEngine;
using GameEngine.Tweens;

namespace GameEngine
{
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// Set in Start; other scripts reach the running game through it.
        /// </summary>
        public static Game Instance;

        /// <summary>
        /// These values are backed by player preferences, except Score, which lives in memory and
        /// is persisted inside the Battle string by Save.
        /// </summary>
        public static EventValue<int> BestScore = new IntUnityPlayerPrefs("best", 0);
        public static EventValue<int> Bomb = new ProtectedInt16UnityPlayerPrefs("bomb", 10);
        public static EventValue<bool> DisableAds = new BoolUnityPlayerPrefs("da", false);
        public static EventValue<int> Score = new EventValue<int>();
        /// <summary>
        /// Holds the Base64 save written by Save. An empty string means there is no game to resume.
        /// </summary>
        public static EventValue<string> Battle = new StringUnityPlayerPrefs("battle", string.Empty);
        public static EventValue<bool> Sound = new BoolUnityPlayerPrefs("sound", true);
        public static EventValue<int> StartedCounter = new IntUnityPlayerPrefs("started", 0);
        
        /// <summary>
        /// ChargeCount counts the points sent this turn and picks their target slot. Total play
        /// time is GameTime plus the seconds since OffsetGameTime.
        /// </summary>
        public static int ChargeCount = 0;
        public static int GameTime = 0;
        public static int OffsetGameTime = 0;
        public static int UsedBomb = 0;

        public const int C_MAX_MOVES = 10;
        public const float C_BOX_SHADOW_ALPHA = 0.6f;

        public AnimatedAlpha BoxShadowAlpha;
        public Transform BoxShadowTransform;
        public Column[] Columns;
        public GameObjectPool pool;
        public GameObjectPool pointPool;
        public Transform NextBoxAnchore;
        public int CellSize = 150;
        public UIView Interface;
        public Balance balance;
        public UISprite SoundButton;
        public Transform[] PointTargets;

        /// <summary>
        /// Grows by one per cascade pass within a turn and is added to every point, read when the
        /// delayed score callback fires. CreateNextBox resets it.
        /// </summary>
        int scoreBonus = 0;
        bool isDroping = false;
        bool isMoving = false;
        Box _nextBox;

        Vector3[] colomnStartDropPos;
        Vector3[] colomnStartPushPos;
        /// <summary>
        /// Must be zero for a drop to be accepted or for CheckBoxLine to evaluate the board.
        /// </summary>
        int updateBoxCount = 0;
        Desk desk;
        /// <summary>
        /// Running start delay for the next hide or damage in a cascade, so removals play one after
        /// another, destroyDelta apart.
        /// </summary>
        float destroyDelay = 0;
        const float destroyDelta = 0.15f;
        bool _bombUsed = false;

        /// <summary>
        /// _ads is the Time.time of the next interstitial attempt, _id is the column under the
        /// pointer, and moves counts the drops left before the next push.
        /// </summary>
        float _ads;
        int _id;
        int moves;

        void Start()
        {
            Instance = this;

            desk = new Desk(CellSize);
            colomnStartDropPos = new Vector3[7];
            colomnStartPushPos = new Vector3[7];
            for (int i = 0; i < 7; i ++)
            {
                // Each column's drop start sits 600 units above the local origin.
                colomnStartDropPos[i] = new Vector3(i * CellSize, 600);
                colomnStartPushPos[i] = new Vector3(i * CellSize, -600);
            }

            // Load returns false when no saved battle exists; otherwise it has already rebuilt the
            // board.
            if (!Load())
            {
                NewGame();
            }

            Sound.Subscribe(OnSoundButtonChange);

            // Checked before the increment so the help box shows only on the very first launch.
            if (StartedCounter.value == 0)
            {
                UI.ShowScreen("helpbox");
            }
            StartedCounter.value++;

            Ads.Init();
            Ads.ShowBanner();

            // The first interstitial attempt comes one second after start.
            _ads = Time.time + 1f;
        }

        void Update()
        {
            // GameAnimator is ticked from here, so tweens and delayed callbacks only advance while
            // this component updates.
            GameAnimator.Update();

            if (_ads < Time.time)
            {
                // With integer division the intervals are 600 seconds after a first-launch show,
                // 300 seconds for launches 2 to 4 and 200 seconds after that. A failed show
                // retries after one second.
                if (Ads.ShowInterstitial())
                {
                    // Start has already counted this launch, so a first run reads 1.
                    if (StartedCounter.value == 1)
                    {
                        _ads = Time.time + 36000 / 60;
                    }
                    else if (StartedCounter.value < 5)
                    {
                        _ads = Time.time + 180000 / 600; //5 мин
                    }
                    else
                    {
                        _ads = Time.time + 120000 / 600;
                    }
                }
                else
                {
                    _ads = Time.time + 1;
                }
            }
        }

        /// <summary>
        /// Clamps to the last target, so extra points all fly there. For example, with 4 targets
        /// and ChargeCount 9 the index is 3.
        /// </summary>
        public Vector3 GetPointTarget()
        {
            int id = Mathf.Min(ChargeCount, PointTargets.Length - 1);
            return PointTargets[id].localPosition;
        }

        /// <summary>
        /// When the pointer enters a column, moves the shadow and the pending box to that column. A
        /// repeated enter on the same column is ignored.
        /// </summary>
        public void OnColEnter(int id)
        {
            if (_id == id)
                return;

            if (_nextBox == null)
                return;

            _id = id;

            BoxShadowTransform.localPosition = Columns[_id].Position;
            _nextBox.Transform.localPosition = colomnStartDropPos[_id];
        }

        /// <summary>
        /// Ignored without a pending box or while animations run. Otherwise it fades in the shadow,
        /// aims at the column and hides the UI.
        /// </summary>
        public void OnColDown(int id)
        {
            if (_nextBox == null)
                return;
            if (updateBoxCount != 0)
                return;

            GameAnimator.Alpha(BoxShadowAlpha, BoxShadowAlpha.alpha, C_BOX_SHADOW_ALPHA, destroyDelta);

            OnColEnter(id);
            Interface.HideInterface();
            GameSound.Play("click");
        }

        /// <summary>
        /// The shadow fades out even with no pending box. A drop happens only when nothing is
        /// animating and DropBox finds room; otherwise the box returns to the anchor and the UI
        /// comes back.
        /// </summary>
        public void OnColUp()
        {
            GameAnimator.Alpha(BoxShadowAlpha, BoxShadowAlpha.alpha, 0, destroyDelta);
            if (_nextBox == null)
                return;
            if (updateBoxCount == 0 && DropBox(_id, _nextBox, 0))
            {
                moves--;

                // Fills the moves meter. For example, with 3 drops left it shows (10 - 3) / 10 =
                // 0.7.
                Interface.SetMoves((C_MAX_MOVES - moves) / (float)C_MAX_MOVES);
                // A null _nextBox blocks further input until CompleteTurn deals a new box.
                _nextBox = null;
            }
            else
            {
                _nextBox.Transform.localPosition = NextBoxAnchore.localPosition;
                Interface.ShowInterface();
            }
        }

        /// <summary>
        /// Deactivates any unused pending box before replacing it, and restarts the cascade bonus
        /// for the new turn.
        /// </summary>
        void CreateNextBox()
        {
            if (_nextBox != null)
                _nextBox.SetActive(false);
            scoreBonus = 0;
            _nextBox = CreateBox();
        }

        /// <summary>
        /// balance.GetRandom picks the kind, and any value that is not a special kind is used
        /// directly as the box number. A c and r of -1 mark the box as not yet on the desk, which
        /// DropBox and PushBox rely on.
        /// </summary>
        Box CreateBox()
        {
            var box = pool.Get(true).GetComponent<Box>();
            box.gameObject.SetActive(true);

            int rand = balance.GetRandom();
            switch ((BoxType)rand)
            {
                case BoxType.Block:
                    box.SetNumber(balance.GetNumber());
                    box.SetBlocked();
                    break;
                case BoxType.BlockBroke:
                    box.SetNumber(balance.GetNumber());
                    box.SetBrokeBlocked();
                    break;
                case BoxType.Bomb:
                    box.SetNumber(balance.GetNumber());
                    box.SetBomb();
                    break;
                default:
                    box.SetNumber(rand);
                    break;
            }

            box.Transform.localPosition = NextBoxAnchore.localPosition;
            box.c = -1;
            box.r = -1;
            return box;
        }

        /// <summary>
        /// Scans down the column from the box's current row (0 for a new box) to the first cell
        /// held by another box, and lands one row above it. For example, with boxes in rows 4 to 6
        /// a new box stops at 4, lands at 3 and falls 3 - (-1) = 4 rows in 0.16 s. Returns false
        /// when the top cell is taken or the box would not move.
        /// </summary>
        bool DropBox(int col, Box box, float delay)
        {
            int r = Mathf.Max(0, box.r);
            for (; r < 7; r++)
            {
                if (desk.Get(col, r) != null && desk.Get(col, r) != box)
                    break;
            }
            if (r == 0)
                return false;
            r --;
            if (r == box.r)
                return false;

            if (box.r == -1)
            {
                box.Transform.localPosition = colomnStartDropPos[col];
            }

            int t = r - box.r;

            // Only the new cell is set here; the caller clears the old one.
            desk.Add(box, col, r);
            // Counted now and settled later, when OnBoxDropped calls CheckBoxLine.
            updateBoxCount ++;
            var animation = GameAnimator.Move(box.Transform, new Vector3(col * CellSize, Desk.DESK_DELTA_POSITION - r * CellSize), t * 0.04f).SetOnComplete(OnBoxDropped).SetOnComplete(box.OnBoxDrop);
            // Falls started from CheckBoxLine can pass a positive delay, and only those also run
            // the box's OnFallBox.
            if (delay > 0)
            {
                animation.SetDelay(delay);
                box.OnFallBox();
            }
            return true;
        }

        /// <summary>
        /// Moves a box up one row, to r - 1. A new box with r -1 is treated as entering from row 7,
        /// so it appears in row 6. A box already in row 0 cannot move, and the false result is what
        /// EndTurn treats as game over.
        /// </summary>
        bool PushBox(int col, Box box, float delay)
        {
            if (box.r == -1)
            {
                box.r = 7;
            }
            int r = box.r - 1;
            if (r == -1)
                return false;

            if (box.r == 7)
            {
                // An entering box is placed directly at its row 6 spot and then faded in rather
                // than moved.
                box.Transform.localPosition = desk.Position(col, r);
            }

            desk.Add(box, col, r);
            updateBoxCount++;
            BaseAnimation animation;
            if (r == 6)
            {
                box.Alpha.alpha = 0;
                animation = GameAnimator.Alpha(box.Alpha, 1, 0.2f).SetOnComplete(CheckBoxLine);
            }
            else
            {
                // Other boxes overshoot 35 units above their new cell and then settle back. Rows
                // nearer the top wait 0.025 s per row below 6 before settling, so row 2 waits 0.1
                // s.
                Vector2 tmpPos = desk.Position(col, r) + new Vector2(0, 35);
                animation = GameAnimator.Move(box.Transform, tmpPos, 0.1f);
                var animation2 = GameAnimator.Move(box.Transform, tmpPos, desk.Position(col, r), destroyDelta).SetOnComplete(CheckBoxLine);
                animation2.SetDelay(0.025f * (6 - r));
                animation.SetNextAnimation(animation2);
            }

            if (delay > 0)
            {
                animation.SetDelay(delay);
            }
            return true;
        }

        /// <summary>
        /// The completion callback for every counted animation; only the last one to finish
        /// evaluates the board. Exploding boxes are hidden one after another, each adding a point
        /// and a flying point marker and damaging its four neighbours. Then every box above a gap
        /// falls, staggered. These hides, damages and falls raise updateBoxCount again, so this
        /// runs pass after pass until one starts nothing, and then EndTurn runs.
        /// </summary>
        void CheckBoxLine()
        {
            updateBoxCount--;
            if (updateBoxCount != 0)
                return;

            var list = desk.FindExplodingBox();
            destroyDelay = 0;
            for (int i = 0; i < list.Count; i ++)
            {
                Box current = list[i];
                updateBoxCount++;
                current.Hide(CheckBoxLine, destroyDelay);      
                GameAnimator.Delay(destroyDelay, AddScoreOne);
                destroyDelay += destroyDelta;
                // Removed from the desk now, while its hide still plays, so the fall pass below
                // sees the gap.
                desk.Remove(current);

                SendPoint(current);

                // Neighbours are found from the box's stored c and r, which Remove leaves
                // unchanged. Each neighbour actually destroyed pushes later removals back by
                // destroyDelta.
                if (Damage(current.c - 1, current.r, current.IsBomb, destroyDelay))
                    destroyDelay += destroyDelta;
                if (Damage(current.c + 1, current.r, current.IsBomb, destroyDelay))
                    destroyDelay += destroyDelta;
                if (Damage(current.c, current.r - 1, current.IsBomb, destroyDelay))
                    destroyDelay += destroyDelta;
                if (Damage(current.c, current.r + 1, current.IsBomb, destroyDelay))
                    destroyDelay += destroyDelta;
            }
            for (int c = 0; c < 7; c++)
            {
                float delay = destroyDelay;
                // Row 6 is the bottom and cannot fall, so the scan starts at 5 and moves up; lower
                // boxes move before the ones above look for room. Each box that falls in a column
                // waits 0.075 s more than the one before it.
                for (int r = 5; r >= 0; r--)
                {
                    if (desk.Get(c, r) != null)
                    {
                        if (DropBox(c, desk.Get(c, r), delay))
                        {
                            // DropBox registered the new cell, so this clears the old one.
                            desk.Remove(c, r);
                            delay += 0.075f;
                        }
                    }
                }
            }
            // Zero here means nothing exploded or fell in this pass.
            if (updateBoxCount == 0)
            {
                EndTurn();
            }
            else
            {
                scoreBonus ++;
            }
        }

        /// <summary>
        /// Removes a box outside the cascade and reruns the evaluation. The increment balances the
        /// decrement at the top of CheckBoxLine, which then evaluates only if nothing else is
        /// animating.
        /// </summary>
        public void DestroyBox(Box box)
        {
            updateBoxCount++;
            desk.Remove(box.c, box.r);

            box.SetActive(false);

            CheckBoxLine();
        }

        /// <summary>
        /// Hits a neighbour only when it exists and either the source is a bomb or the neighbour is
        /// blocked. The counter rises before box.Damage because the box is handed CheckBoxLine as
        /// its callback. Only when box.Damage returns true is the box removed, scored and sent as a
        /// point: a bomb hit adds scoreBonus and any other hit adds 1 + scoreBonus.
        /// </summary>
        bool Damage(int c, int r, bool bomb, float delay)
        {
            if (c < 0 || c > 6)
                return false;
            if (r < 0 || r > 6)
                return false;
            Box box = desk.Get(c, r);
            if (box == null)
                return false;
            if (!bomb && !box.IsBlocked)
                return false;
            updateBoxCount++;
            if (box.Damage(CheckBoxLine, delay))
            {
                desk.Remove(c, r);
                if (bomb)
                {
                    GameAnimator.Delay(delay, AddScoreOne);
                }
                else
                {
                    GameAnimator.Delay(delay, AddScoreDublle);
                }
                SendPoint(box);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each point sent bumps ChargeCount, so successive markers fly to successive targets. A
        /// marker returns to the pool on arrival and adds a charge to the UI.
        /// </summary>
        void SendPoint(Box box)
        {
            ChargeCount++;

            GameObject point = pointPool.Get(true);
            point.transform.localPosition = box.Transform.localPosition;
            GameAnimator.Move(point.transform, GetPointTarget(), 0.35f).SetOnComplete(() => {point.SetActive(false);}).SetOnComplete(PointComplete);
        }

        void PointComplete()
        {
            Interface.AddCharge();
        }

        void AddScoreOne()
        {
            Score.value += scoreBonus;
        }

        void AddScoreDublle()
        {
            Score.value += 1 + scoreBonus;
        }

        /// <summary>
        /// With drops left, the turn's points are converted into score and CompleteTurn is called
        /// back. When moves reaches 0, the counter resets and each column, from right to left, is
        /// pushed up with a blocked box added at the bottom: column 6 starts after 0.05 s and its
        /// new box after 0.15 s. The pushes are counted, so CheckBoxLine later reruns and reaches
        /// the other branch. If a box in row 0 cannot move, the save is cleared, the best score
        /// updated, the game-over window shown and the game reset.
        /// </summary>
        void EndTurn()
        {
            float delay = 0;
            if (moves == 0)
            {
                moves = C_MAX_MOVES;
                for (int c = 6; c >= 0; c--)
                {
                    for (int r = 0; r < 7; r++)
                    {
                        if (desk.Get(c, r) != null)
                        {
                            if (!PushBox(c, desk.Get(c, r), 0.05f * (7 - c)))
                            {
                                Debug.Log("GameOver");
                                Battle.value = string.Empty;

                                if (Score.value > BestScore.value)
                                {
                                    BestScore.value = Score.value;
                                }

                                GameOverWindow.Show(false, Score.value, BestScore.value, UsedBomb, GameTime + (int)(Time.time - OffsetGameTime));

                                ResetGame();
                                return;
                            }
                        }
                    }
                    Box box = CreateBox();
                    box.SetBlocked();
                    PushBox(c, box, 0.1f + 0.05f * (7 - c));
                }
                Interface.UnBlockButtonBomb();
                _bombUsed = false;
                Interface.SetMoves((C_MAX_MOVES - moves) / (float)C_MAX_MOVES);

                GameSound.Play("push");
            }
            else
            {
                //Convert Points
                Interface.MovePointToScore(Score.value, CompleteTurn);
            }
        }

        /// <summary>
        /// Ends a turn by resetting the point slots, dealing the next box and showing the UI. Save
        /// reads _nextBox, which CreateNextBox has just set.
        /// </summary>
        public void CompleteTurn()
        {
            ChargeCount = 0;
            CreateNextBox();
            Interface.ShowInterface();

            Save();
        }
        
        /// <summary>
        /// The 65 bytes hold: [0] marker 1, [1..49] the desk, [50] moves left, [51] next box type,
        /// [52..55] score, [56] bomb used this cycle, [57..60] bombs used and [61..64] total
        /// seconds played, with the ints little-endian.
        /// </summary>
        void Save()
        {
            byte[] map = new byte[65];
            map[0] = 1;
            desk.SaveDesk(map, 1);
            map[50] = (byte)moves;
            map[51] = (byte)_nextBox.GetBoxType();
                
            WriteInt(ref map, 52, Score.value);

            map[56] = _bombUsed ? (byte)1 : (byte)0;

            WriteInt(ref map, 57, UsedBomb);
            WriteInt(ref map, 61, GameTime + (int)(Time.time - OffsetGameTime));

            Battle.value = System.Convert.ToBase64String(map);
            // Flushes preferences to storage so the save is written out now.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Rebuilds the game from Battle by resetting everything, loading the desk, moves and
        /// score, and dealing a next box. That box is generated randomly first and then overwritten
        /// by the saved kind; a saved Empty keeps the random one. Stats are read only when byte 0
        /// is at least 1, otherwise ResetGame's zeros remain.
        /// </summary>
        bool Load()
        {
            if (string.IsNullOrEmpty(Battle.value))
            {
                return false;
            }
            byte[] map = System.Convert.FromBase64String(Battle.value);
            
            ResetGame();

            desk.LoadDesk(map, 1, pool, balance);
            moves = map[50];
            Interface.SetMovesInstantly((C_MAX_MOVES - moves) / (float)C_MAX_MOVES);

            CreateNextBox();

            int box = map[51];
                
            if (box == (int)BoxType.Block)
            {
                _nextBox.SetBlocked();
            }
            else if (box == (int)BoxType.BlockBroke)
            {
                _nextBox.SetBrokeBlocked();
            }
            else if (box == (int)BoxType.Bomb)
            {
                _nextBox.SetBomb();
            }
            else if (box != (int)BoxType.Empty)
            {
                _nextBox.SetNumber(box);
            }

            Score.value = ReadInt(map, 52);

            _bombUsed = map[56] == 1;
            
            if (_bombUsed)
            {
                Interface.BlockButtonBomb();
            }
            else
            {
                Interface.UnBlockButtonBomb();
            }

            if (map[0] >= 1)
            {
                UsedBomb = ReadInt(map, 57);
                GameTime = ReadInt(map, 61);
                // Time already played is in GameTime, so the session clock restarts now.
                OffsetGameTime = (int)Time.time;                
            }

            return true;
        }

        /// <summary>
        /// Stores val as four little-endian bytes; for example, 300 becomes 44, 1, 0, 0.
        /// </summary>
        void WriteInt(ref byte[] map, int offset, int val)
        {
            map[offset] = (byte)val;
            map[offset + 1] = (byte)(val >> 8);
            map[offset + 2] = (byte)(val >> 16);
            map[offset + 3] = (byte)(val >> 24);
        }

        /// <summary>
        /// The inverse of WriteInt; the top byte shifted by 24 lands in the sign bit, so negative
        /// values round-trip too.
        /// </summary>
        int ReadInt(byte[] map, int offset)
        {
            return map[offset] + (map[offset + 1] << 8) + (map[offset + 2] << 16) + (map[offset + 3] << 24);
        }

        /// <summary>
        /// Stops running tweens before anything else. It then returns every pooled box and marker,
        /// empties the desk and zeroes the counters and stats.
        /// </summary>
        void ResetGame()
        {
            GameAnimator.Stop();
            Interface.SetMovesInstantly(0);
            Interface.UnBlockButtonBomb();
            Interface.ResetScore();
            _bombUsed = false;
            
            pool.HideAll();
            pointPool.HideAll();
            desk.Clear();
            _nextBox = null;
            updateBoxCount = 0;
            moves = C_MAX_MOVES;
            Score.value = 0;

            UsedBomb = 0;
            GameTime = 0;
            OffsetGameTime = (int)Time.time;
        }

        /// <summary>
        /// Fills a blocked V shape in which column c gets rows 6 down to 6 - |c - 3|, so each edge
        /// column has four boxes and the middle column has one. Boxes fall in from above with
        /// random per-column delays and are registered at once without touching updateBoxCount. The
        /// first pending box appears after one second.
        /// </summary>
        public void NewGame()
        {
            ResetGame();

            for (int c = 0; c < 7; c ++)
            {
                float delay = UnityEngine.Random.Range(0, destroyDelta);
                for (int r = 6; r >= 6 - Mathf.Abs(c - 3); r--)
                {
                    Box box = CreateBox();
                    box.SetBlocked();
                    box.Transform.localPosition = colomnStartDropPos[c];
                    box.Alpha.alpha = 0;
                    GameAnimator.Move(box.Transform, desk.Position(c, r), r * 0.04f).SetOnStart(box.OnShow).SetDelay(delay + (6 - r) * 0.2f);
                    desk.Add(box, c, r);
                }
            }
            
            GameSound.Play("push");
            GameAnimator.Delay(1, CreateNextBox);
        }

        /// <summary>
        /// Shows the window in restart mode with the current stats; the game itself is not reset
        /// here.
        /// </summary>
        public void OnNewGame()
        {
            if (Score.value > BestScore.value)
            {
                BestScore.value = Score.value;
            }

            GameOverWindow.Show(true, Score.value, BestScore.value, UsedBomb, GameTime + (int)(Time.time - OffsetGameTime));
        }

        void OnBoxDropped()
        {
            // Waits half a second after a box lands before the board is evaluated.
            GameAnimator.Delay(0.5f, CheckBoxLine);
        }

        /// <summary>
        /// Turns the pending box into a bomb while bombs remain, at most once per push cycle.
        /// _bombUsed is cleared when a row is pushed or the game resets.
        /// </summary>
        public void SwapBomb()
        {
            if (_nextBox == null)
                return;
            if (_nextBox.IsBomb)
                return;
            if (_bombUsed)
                return;
            if (Bomb.value == 0)
                return;

            _bombUsed = true;
            Bomb.value --;

            Interface.BlockButtonBomb();

            _nextBox.SetBomb();
            UsedBomb++;
        }

        public void AddBomb()
        {
            Bomb.value += 10;
        }

        public void OnSoundChange()
        {
            Sound.value = !Sound.value;
        }

        /// <summary>
        /// Subscribed in Start; swaps the button sprite and mutes or unmutes all audio.
        /// </summary>
        void OnSoundButtonChange(bool val)
        {
            SoundButton.spriteName = val ? "Buttons_Sound" : "Buttons_Mute";
            AudioListener.volume = val ? 1 : 0;
        }
    }
}
