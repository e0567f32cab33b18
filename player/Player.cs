/*
 * Drives the game from text commands with no window. Start settles the scene and prints the first
 * screen. Each Run call then turns one command into a press, drag, click, context-menu call, key
 * press or timed wait, settles again, and prints the screen plus the events logged since the last
 * print. Settle steps frames of Step seconds until the Snapshot text stays unchanged for 1.5
 * seconds of game time, or until 120 seconds pass. Screen reads the board by matching box local
 * positions to cells, and Events empties Engine.Log on each print.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GameEngine;
using UnityEngine;

namespace ConsolePlayer
{
    /// <summary>
    /// Does the engine's part for the scene: runs the frames, turns typed commands into the
    /// messages NGUI sends (OnPress, OnDragOver, OnClick) and prints what the screen shows, read
    /// from the scene's objects.
    /// </summary>
    public class Player
    {
        /// <summary>Seconds of game time a frame.</summary>
        public const float Step = 0.02f;

        public readonly Scene Scene;
        /// <summary>
        /// Only the quit command sets this, and Program's read loop stops once it is true.
        /// </summary>
        public bool Quit { get; private set; }

        public Player(string server)
        {
            // The server address is passed through to the HTTP component's serialized address
            // field.
            Scene = new Scene(server);
        }

        /// <summary>Runs the first frames and returns the first screen.</summary>
        public string Start()
        {
            // Settling first runs the frames that follow activation, so the first print shows a
            // screen that has stopped changing rather than the state right after construction.
            Settle();
            return Print();
        }

        public string Run(string line)
        {
            // Splits on spaces and drops empty entries, so "drag  2   5" gives drag, 2, 5. A blank
            // or all-space line gives no words and returns an empty string without running any
            // frames.
            var args = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0) return string.Empty;
            var s = Scene;
            string answer = null;
            switch (args[0])
            {
                case "drop":
                case "drag":
                    // Column input is refused while any screen or window is open. Nothing is sent,
                    // but the frames after the switch still run.
                    if (Covered()) answer = "the board is covered";
                    else
                    {
                        // The column index is not range-checked here. A missing word or an
                        // out-of-range index throws IndexOutOfRangeException and a non-number
                        // throws FormatException, and Program reports both as a bad command.
                        var from = s.Columns[int.Parse(args[1])].gameObject;
                        // One touch is press true, then (for drag only) OnDragOver on the target
                        // column carrying the pressed column's object, then press false. Drop
                        // leaves out the drag-over, so the release lands on the pressed column.
                        from.SendMessage("OnPress", true);
                        if (args[0] == "drag") s.Columns[int.Parse(args[2])].gameObject.SendMessage("OnDragOver", from);
                        from.SendMessage("OnPress", false);
                    }
                    break;
                case "bomb": answer = Click(s.BombButton); break;
                case "new": answer = Click(s.NewGameButton); break;
                case "sound": answer = Click(s.SoundButton); break;
                case "help": answer = Click(s.HelpButton); break;
                case "store": answer = Click(s.StoreButton); break;
                case "next": answer = Click(s.HelpNext); break;
                case "prev": answer = Click(s.HelpPrev); break;
                // Picks the help screen's Close when help is shown, otherwise the store's Close.
                // If neither is open, Click answers that the store's button is not shown.
                case "close": answer = Click(s.Help.activeSelf ? s.HelpClose : s.StoreClose); break;
                case "yes": answer = Click(s.GameOverYes); break;
                case "cancel": answer = Click(s.GameOver.CancelButton); break;
                case "ok": answer = Click(s.MessageOk); break;
                case "mail": answer = Click(s.MessageMail); break;
                // First throws InvalidOperationException when no pack button has that Key, and
                // Program catches that as a bad command.
                case "buy": answer = Click(s.Store.Buttons.First(b => b.Key == args[1]).gameObject); break;
                case "ad": answer = Click(s.Store.AdsButton.gameObject); break;
                // Takes everything after the four letters "code", so the text may hold spaces:
                // "code  ab c " gives "ab c", and a bare "code" gives an empty string. The value
                // is written directly, with no click.
                case "code": s.Store.SupportCode.value = line.Trim().Substring(4).Trim(); break;
                case "submit": answer = Click(s.Store.SubmitButton); break;
                // Enum.Parse takes a KeyCode member name, case-sensitively. An unknown name throws
                // ArgumentException.
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1])); break;
                // An empty cell makes BoxAt return null, and Menu then answers "nothing there"
                // instead of calling DestroyBox.
                case "destroy": answer = Menu(BoxAt(int.Parse(args[1]), int.Parse(args[2])), "DestroyBox"); break;
                // Searches the pack buttons and the ad button by Key, then runs the context-menu
                // item named by the third word.
                case "menu": answer = Menu(s.Store.Buttons.Concat(new[] { s.Store.AdsButton }).First(b => b.Key == args[1]), args[2]); break;
                case "wait":
                    // Frames run while t is below the given seconds, so "wait 0.05" runs three
                    // frames, at t = 0, 0.02 and 0.04. InvariantCulture makes the dot the decimal
                    // separator on any locale.
                    for (float t = 0; t < float.Parse(args[1], CultureInfo.InvariantCulture); t += Step) Engine.Frame(Step);
                    break;
                case "quit":
                    // Quit returns before Settle, so no frames run after Engine.Quit, but the
                    // events logged so far are still printed.
                    Engine.Quit();
                    Quit = true;
                    return Events();
                // Unknown commands return this list without settling, so game time does not
                // advance.
                default: return "commands: drop C, drag A B, bomb, new, yes, cancel, ok, mail, sound, help, next, prev, close, store, buy NAME, ad, code TEXT, submit, key K, destroy C R, menu KEY ITEM, wait S, quit\n";
            }
            // Every handled command, refused ones included, is followed by Settle before printing.
            Settle();
            // A refusal from Click or Menu goes on its own line above the screen.
            return (answer == null ? string.Empty : answer + "\n") + Print();
        }

        /// <summary>An open screen or window lies over the board and takes its touches.</summary>
        bool Covered()
        {
            return Scene.Help.activeSelf || Scene.Store.gameObject.activeSelf || Scene.GameOver.gameObject.activeSelf || Scene.Message.gameObject.activeSelf;
        }

        /// <summary>As NGUI's camera: only a shown object whose collider is on takes a click.</summary>
        static string Click(GameObject button)
        {
            // Uses activeInHierarchy rather than activeSelf, so a button on a closed screen or
            // window counts as not shown even though the button object itself is active.
            if (!button.activeInHierarchy) return "not shown: " + button.name;
            var collider = button.GetComponent<Collider>();
            // A button with no collider is still clicked. Only a present but disabled collider
            // blocks the click, and Screen prints that same flag as (enabled) or (disabled) for
            // store buttons.
            if (collider != null && !collider.enabled) return "disabled: " + button.name;
            button.SendMessage("OnClick");
            return null;
        }

        /// <summary>Runs the [ContextMenu] item of that name, as the editor does.</summary>
        static string Menu(Component target, string item)
        {
            if (target == null) return "nothing there";
            // Searches the public and non-public instance methods of the runtime type for a
            // [ContextMenu] whose menuItem equals the item. First throws InvalidOperationException
            // when none matches, and Invoke passes no arguments.
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item));
            method.Invoke(target, null);
            return null;
        }

        /// <summary>Runs frames until requests are answered and the screen has been still for a while.</summary>
        void Settle()
        {
            string last = null;
            float still = 0;
            // Stops once the snapshot has stayed equal for 1.5 seconds (about 75 frames), or after
            // 120 seconds of game time (6000 frames) even if the screen keeps changing.
            for (float t = 0; t < 120 && still < 1.5f; t += Step)
            {
                // After each frame, the loop sleeps 1 ms of real time at a time while Engine.Busy
                // is set, so game time does not advance while it is set.
                Engine.Frame(Step);
                while (Engine.Busy) Thread.Sleep(1);
                var now = Snapshot();
                // Any change resets the still time to zero. The first pass compares against null,
                // so it always starts from zero.
                still = now == last ? still + Step : 0;
                last = now;
            }
        }

        string Snapshot()
        {
            // Adds the position and alpha of every active pooled box and point to the Screen text,
            // so slides and fades that leave the printed board unchanged still count as change.
            var sb = new StringBuilder(Screen());
            foreach (Transform t in Scene.Game.pool.transform.Children().Concat(Scene.Game.pointPool.transform.Children()))
                if (t.gameObject.activeSelf) sb.Append(t.localPosition).Append(t.GetComponent<UIWidget>().alpha);
            return sb.ToString();
        }

        public Box BoxAt(int c, int r)
        {
            // Looks for an active pooled box whose local position equals (c × CellSize,
            // DESK_DELTA_POSITION − r × CellSize). For example, c = 2, r = 1 looks at x = 300, y =
            // DESK_DELTA_POSITION − 150. A box between cells matches nothing, and null comes back
            // when no box matches.
            return Scene.Boxes.transform.Children().Where(t => t.gameObject.activeSelf && t.localPosition == new Vector3(c * Scene.CellSize, Desk.DESK_DELTA_POSITION - r * Scene.CellSize))
                .Select(t => t.GetComponent<Box>()).FirstOrDefault();
        }

        static char Cell(Box box)
        {
            // Checks run in order: empty, bomb, block, number. A bomb therefore shows * even when
            // its block is active, and a block shows # for the Icon_lock2 sprite and % for any
            // other sprite.
            if (box == null) return '.';
            if (box.Bomb.activeSelf) return '*';
            if (box.Block.gameObject.activeSelf) return box.Block.spriteName == "Icon_lock2" ? '#' : '%';
            // Uses the second character of the number sprite's name as the cell's symbol.
            return box.NumberSprite.spriteName[1];
        }

        public string Print()
        {
            // The fps and version labels are printed here but left out of Screen, so their changes
            // do not reset Settle's still time. Events also empties the log on every print.
            return "fps " + Scene.Fps.text + "  version " + Scene.Version.text + "\n" + Screen() + Events();
        }

        /// <summary>What the screen shows: the board (number, # lock, % broken lock, * bomb, . empty), the counters and what is open.</summary>
        public string Screen()
        {
            var s = Scene;
            var ui = s.Interface;
            var sb = new StringBuilder();
            // Moves.value is a fraction of C_MAX_MOVES, rounded to the nearest whole move. If the
            // maximum were 10, a value of 0.4 would print ####------, and rounding keeps 0.3999
            // from printing one mark short.
            int moves = (int)Math.Round(s.Moves.value * Game.C_MAX_MOVES);
            sb.AppendFormat("score {0}  bombs {1}  moves {2}  charge {3}  bomb button {4}  sound {5}\n", ui.Score.text, ui.Bombs.text,
                new string('#', moves) + new string('-', Game.C_MAX_MOVES - moves), string.Concat(ui.Points.Select(p => p.activeSelf ? '*' : '-')),
                ui.Bomb.isEnabled ? "ready" : "locked", s.Game.SoundButton.spriteName);
            // Prints a fixed 7 by 7 grid with row 0 on top, matching the seven columns the scene
            // builds.
            sb.AppendLine("  0 1 2 3 4 5 6");
            for (int r = 0; r < 7; r++)
                sb.AppendLine(r + " " + string.Join(" ", Enumerable.Range(0, 7).Select(c => Cell(BoxAt(c, r)))));
            // The next box is found in the same pool as the board boxes, by its position equalling
            // the NextBox anchor's. The line shows "-" when no box sits there, for example while
            // it is moving.
            var next = s.Boxes.transform.Children().FirstOrDefault(t => t.gameObject.activeSelf && t.localPosition == s.NextBox.localPosition);
            sb.AppendLine("next " + (next == null ? "-" : Cell(next.GetComponent<Box>()).ToString()));
            if (s.Help.activeSelf) sb.AppendLine("[help] page " + s.Tutorial.Number.text);
            if (s.Store.gameObject.activeSelf)
            {
                var store = s.Store;
                sb.AppendLine("[store] bombs " + store.BombCount.text);
                foreach (var b in store.Buttons.Concat(new[] { store.AdsButton }))
                    sb.AppendLine("  " + (b.Key.Length > 0 ? b.Key : "ad") + ": " + b.Price.text + (b.GetComponent<Collider>().enabled ? " (enabled)" : " (disabled)"));
                sb.AppendLine("  code \"" + store.SupportCode.value + "\"" + (store.SubmitButton.activeSelf ? "  [submit]" : "") + (store.WaitObject.activeSelf ? "  [waiting]" : ""));
            }
            if (s.GameOver.gameObject.activeSelf)
            {
                var w = s.GameOver;
                sb.AppendLine("[window] " + string.Join(" | ", w.Title.text, w.Score.text, w.BestScore.text, w.UsedBombs.text, w.GameTime.text) + (w.CancelButton.activeSelf ? "  [yes] [cancel]" : "  [yes]"));
            }
            if (s.Message.gameObject.activeSelf)
                sb.AppendLine("[message] " + s.MessageTitle.text + ": " + Regex.Replace(s.MessageText.text, @"\[([0-9a-f]{6}|-)\]", string.Empty).Replace("\n", " / ") + "  [" + s.MessageButton.text.ToLower() + "]" + (s.MessageMail.activeSelf ? " [mail]" : ""));
            if (s.Viewport.enabled)
                sb.AppendLine("viewport " + s.Viewport.rect + " size " + s.Viewport.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        /// <summary>What was played or shown since the last call: sounds and clips on a line each, then the rest.</summary>
        static string Events()
        {
            var sb = new StringBuilder();
            // Sound and animation entries are grouped onto one line per kind with the prefix
            // removed, so "sound click" and "sound drop" become "sounds: click drop". All other
            // entries follow in log order.
            foreach (var kind in new[] { "sound", "animation" })
            {
                var played = Engine.Log.Where(e => e.StartsWith(kind + " ")).Select(e => e.Substring(kind.Length + 1)).ToList();
                if (played.Count > 0) sb.AppendLine(kind + "s: " + string.Join(" ", played));
            }
            foreach (var e in Engine.Log.Where(e => !e.StartsWith("sound ") && !e.StartsWith("animation ")))
                sb.AppendLine(e);
            // Clearing the log means each print shows only what happened since the previous print.
            Engine.Log.Clear();
            return sb.ToString();
        }
    }

    static class TransformExtensions
    {
        public static Transform[] Children(this Transform t)
        {
            // Copies the direct children, in sibling order, into an array; grandchildren are not
            // included.
            return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
        }
    }
}
