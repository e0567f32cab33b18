/*
 * Builds the game's object tree in code under one inactive root, fills in component references and
 * private serialized fields, then activates the root once. Make creates and parents each object,
 * Button adds the collider, click handler and click sound that Player's Click relies on, and Set
 * writes fields by name through reflection. BuildGame builds the board, the pools, the next-box
 * anchor, the balance table and the interface. BuildUI builds the help and store screens and the
 * two windows. The constructor adds sound, purchasing, HTTP, labels and the viewport camera around
 * them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameEngine;
using GameEngine.Billing;
using GameEngine.DataBase.UnityPlayerPrefs.Providers;
using GameEngine.Tools;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ConsolePlayer
{
    /// <summary>
    /// Builds in code the objects that the game's scene held and sets their inspector fields,
    /// private [SerializeField] ones too, as the engine's scene loader does. The whole scene is
    /// built inactive and then activated, so Awake and OnEnable run on complete objects.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Sets the spacing of columns and rows in local units; Game.CellSize and Player.BoxAt both
        /// rely on it.
        /// </summary>
        public const int CellSize = 150;

        public readonly GameObject Root = new GameObject("Scene");
        public Game Game;
        public Column[] Columns;
        public GameObjectPool Boxes;
        public Transform NextBox;
        public UIView Interface;
        public UISlider Moves;
        public GameObject BombButton, NewGameButton, SoundButton, HelpButton, StoreButton;
        public GameObject Help, HelpNext, HelpPrev, HelpClose;
        public TutorialScreen Tutorial;
        public GameOverWindow GameOver;
        public GameObject GameOverYes;
        public MessageBox Message;
        public UILabel MessageTitle, MessageText, MessageButton;
        public GameObject MessageOk, MessageMail;
        public StoreCtrl Store;
        public GameObject StoreClose;
        public SliderAnimate ChargeBar;
        public UILabel Fps, Version;
        public Camera Viewport;

        public Scene(string server)
        {
            // Make's active flag only sets each object's own state. Nothing under the root is
            // active in the hierarchy until the final SetActive(true).
            Root.SetActive(false);
            // Prefabs stays inactive even after the root is activated, so the box and point
            // templates are never active themselves; the pools clone them.
            var prefabs = Make("Prefabs", Root.transform, false).transform;

            var camera = Make("Main Camera", Root.transform);
            // Tagged MainCamera and placed at x 450, the middle of seven columns spaced 150 apart
            // (3 × 150).
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.localPosition = new Vector3(450, 0);

            var sound = Make("Sound", Root.transform).AddComponent<GameSound>();
            // Creates five sound groups, each with one 0.3-second clip named after the group.
            // Every Button asks for the "click" group by name.
            Set(sound, "clips", new[] { "click", "drop", "destroy", "push", "bombcomplete" }.Select(n => new GameSoundGroup
            {
                name = n,
                clips = new[] { new AudioClip { name = n, length = 0.3f } },
            }).ToArray());

            BuildGame(prefabs);
            BuildUI();

            var iap = Make("IAP", Root.transform).AddComponent<IAPManager>();
            // Creates three consumable packs of 10, 50 and 100. Each is named bombsN to match the
            // store buttons, uses one product id for both app stores, and carries N as its value.
            Set(iap, "products", new[] { 10, 50, 100 }.Select(n => new IAPProductKey
            {
                name = "bombs" + n,
                key = "bombs.pack" + n,
                type = ProductType.Consumable,
                keys = new[] { new IAPStoreKey { store = IAPStore.GooglePlay, key = "bombs.pack" + n }, new IAPStoreKey { store = IAPStore.AppleStore, key = "bombs.pack" + n } },
                value = n,
            }).ToArray());
            // The stand-in store's catalogue: what its console would sell.
            StandInStore.Prices["bombs.pack10"] = 0.99m;
            // Each price is keyed by a product id registered just above, so every pack has a
            // price.
            StandInStore.Prices["bombs.pack50"] = 3.99m;
            StandInStore.Prices["bombs.pack100"] = 6.99m;
            // The server address is a private serialized field, so it is written by name;
            // HttpRequestMaster puts it in front of each request path.
            Set(Make("Http", Root.transform).AddComponent<HttpRequestMaster>(), "server", server);

            var fps = Make("FPS", Root.transform);
            Fps = fps.AddComponent<UILabel>();
            fps.AddComponent<FPSMeter>();
            var version = Make("Version", Root.transform);
            Version = version.AddComponent<UILabel>();
            version.AddComponent<VersionViewer>();
            Make("ScreenSaver", Root.transform).AddComponent<ScreenSaver>();

            // This step needs Help from BuildUI, because the viewport's corners are made as
            // children of the help screen.
            var viewport = Make("Viewport Camera", Root.transform);
            Viewport = viewport.AddComponent<Camera>();
            var corners = viewport.AddComponent<UIViewport>();
            corners.topLeft = Make("TopLeft", Help.transform).transform;
            // The corners sit at ±400 and ±300 around the help screen, which is at x 450, giving
            // an 800 by 600 area from x 50 to 850.
            corners.topLeft.localPosition = new Vector3(-400, 300);
            corners.bottomRight = Make("BottomRight", Help.transform).transform;
            corners.bottomRight.localPosition = new Vector3(400, -300);

            // Objects made inactive, such as Prefabs, the screens and the windows, stay inactive
            // after this call.
            Root.SetActive(true);
        }

        void BuildGame(Transform prefabs)
        {
            var go = Make("Game", Root.transform);
            Game = go.AddComponent<Game>();
            Game.CellSize = CellSize;

            Columns = new Column[7];
            for (int i = 0; i < 7; i++)
            {
                var column = Make("Column" + i, go.transform);
                column.transform.localPosition = new Vector3(i * CellSize, 0);
                column.AddComponent<Collider>();
                // Each column gets a collider like every clickable object, an x position of i ×
                // CellSize (column 4 at 600), its Game and its index.
                Columns[i] = column.AddComponent<Column>();
                Columns[i].Game = Game;
                Columns[i].id = i;
            }
            Game.Columns = Columns;

            var shadow = Make("Shadow", go.transform);
            shadow.AddComponent<UISprite>();
            Game.BoxShadowAlpha = shadow.AddComponent<AnimatedAlpha>();
            Game.BoxShadowAlpha.alpha = 0;
            Game.BoxShadowTransform = shadow.transform;

            // The same pool is kept as Boxes, which Player searches for both the board and the
            // next box.
            Boxes = Game.pool = Make("Boxes", go.transform).AddComponent<GameObjectPool>();
            Boxes.Prefab = BoxPrefab(prefabs);
            Game.pointPool = Make("Points", go.transform).AddComponent<GameObjectPool>();
            Game.pointPool.Prefab = Make("Point", prefabs);
            Game.pointPool.Prefab.AddComponent<UISprite>();
            NextBox = Game.NextBoxAnchore = Make("NextBox", go.transform).transform;
            // Centres the next-box anchor above the middle column, at x 450.
            NextBox.localPosition = new Vector3(3 * CellSize, 750);

            var balance = ScriptableObject.CreateInstance<Balance>();
            // Reads Balance.txt from the program's directory and skips blank lines and lines
            // starting with #. Every other line must be a BoxType name, one space, then an integer
            // chance. An unknown type, a doubled space or a non-integer chance throws while the
            // scene is built.
            Set(balance, "settings", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Balance.txt"))
                .Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split(' '))
                .Select(l => new BalanceSetting { Type = (BoxType)Enum.Parse(typeof(BoxType), l[0]), Chance = int.Parse(l[1]) }).ToArray());
            Game.balance = balance;

            var view = Make("Interface", go.transform);
            Interface = Game.Interface = view.AddComponent<UIView>();
            Moves = Make("Moves", view.transform).AddComponent<UISlider>();
            // Moves is a private field of UIView, so it is set by name; Scene keeps the same
            // slider for Player.
            Set(Interface, "Moves", Moves);
            Interface.Score = Make("Score", view.transform).AddComponent<UILabel>();
            Interface.Bombs = Make("Bombs", view.transform).AddComponent<UILabel>();

            BombButton = Button("BombButton", view.transform, Game.SwapBomb);
            // The bomb button's UIButton is kept so Screen can print whether it is enabled.
            Interface.Bomb = BombButton.GetComponent<UIButton>();
            Interface.ShakeBombButton = BombButton.AddComponent<Animation>();
            var bombLock = Make("Lock", BombButton.transform);
            bombLock.AddComponent<UISprite>();
            Interface.BombLock = bombLock.AddComponent<AnimatedAlpha>();

            HelpButton = Button("HelpButton", view.transform, () => UI.ShowScreen("helpbox"));
            HelpButton.AddComponent<UISprite>();
            Interface.HelpButton = HelpButton.AddComponent<AnimatedAlpha>();
            NewGameButton = Button("NewGameButton", view.transform, Game.OnNewGame);
            StoreButton = Button("StoreButton", view.transform, () => UI.ShowScreen("store"));
            SoundButton = Button("SoundButton", view.transform, Game.OnSoundChange);
            Game.SoundButton = SoundButton.AddComponent<UISprite>();

            Interface.PointBox = Make("PointBox", view.transform).transform;
            Interface.PointBox.localPosition = new Vector3(3 * CellSize, -650);
            ChargeBar = Interface.PointBox.gameObject.AddComponent<SliderAnimate>();
            ChargeBar.slider = Interface.PointBox.gameObject.AddComponent<UISlider>();
            Interface.Points = new GameObject[5];
            Game.PointTargets = new Transform[5];
            // Five charge points sit in a row 60 apart, centred on PointBox: i = 0..4 gives x
            // −120, −60, 0, 60, 120. Game.PointTargets shares the same transforms.
            for (int i = 0; i < 5; i++)
            {
                Interface.Points[i] = Make("Charge" + i, Interface.PointBox);
                Interface.Points[i].AddComponent<UISprite>();
                Interface.Points[i].transform.localPosition = new Vector3((i - 2) * 60, 0);
                Game.PointTargets[i] = Interface.Points[i].transform;
            }
            var bonus = Make("BombBonus", view.transform);
            bonus.AddComponent<UISprite>();
            Interface.BombBonus = bonus.AddComponent<AnimatedAlpha>();
            Interface.BombBonusStart = new Vector2(3 * CellSize, -650);
            Interface.BombBonusEnd = new Vector2(5 * CellSize, -800);
        }

        /// <summary>
        /// Builds the template that every pooled box is cloned from. Player.Cell reads Bomb, Block
        /// and NumberSprite on each copy, and Colors is given an empty array rather than null.
        /// </summary>
        static GameObject BoxPrefab(Transform prefabs)
        {
            var go = Make("Box", prefabs);
            var box = go.AddComponent<Box>();
            go.AddComponent<Animation>();
            box.Sprite = go.AddComponent<UISprite>();
            box.Alpha = go.AddComponent<AnimatedAlpha>();
            box.NumberSprite = Make("Number", go.transform).AddComponent<UISprite>();
            box.Block = Make("Block", go.transform).AddComponent<UISprite>();
            box.Text = Make("Text", go.transform).AddComponent<UILabel>();
            box.Bomb = Make("Bomb", go.transform);
            box.Colors = new Color[0];
            return go;
        }

        void BuildUI()
        {
            var ui = Make("UI", Root.transform);

            // Screens are made inactive so they start closed; Covered and Screen read that active
            // state.
            Help = Make("helpbox", ui.transform, false);
            Help.transform.localPosition = new Vector3(450, 0);
            Tutorial = Help.AddComponent<TutorialScreen>();
            // Makes three pages, Page1 to Page3, plus the Number label that Screen prints as the
            // page.
            Tutorial.Pages = Enumerable.Range(1, 3).Select(i => Make("Page" + i, Help.transform)).ToArray();
            Tutorial.Number = Make("Number", Help.transform).AddComponent<UILabel>();
            HelpNext = Button("Next", Help.transform, Tutorial.OnNext);
            HelpPrev = Button("Prev", Help.transform, Tutorial.OnPrev);
            HelpClose = Button("Close", Help.transform, () => Help.SetActive(false));

            var store = Make("store", ui.transform, false);
            Store = store.AddComponent<StoreCtrl>();
            Store.BombCount = Make("BombCount", store.transform).AddComponent<UILabel>();
            // The pack buttons are keyed bombs10, bombs50 and bombs100, the same names as the
            // IAPManager products; "buy NAME" finds a button by this key.
            Store.Buttons = new[] { 10, 50, 100 }.Select(n => PackButton("bombs" + n, store.transform)).ToArray();
            // The ad button has an empty Key, so PackButton names its object "Ad".
            Store.AdsButton = PackButton(string.Empty, store.transform);
            Store.AdsButton.Price.text = "WATCH AD";
            Store.SupportCode = Make("SupportCode", store.transform).AddComponent<UIInput>();
            Store.SupportCode.onChange = Store.OnCodeChange;
            Store.SubmitButton = Button("Submit", store.transform, Store.OnCodeSubmit);
            Store.WaitObject = Make("Wait", store.transform);
            StoreClose = Button("Close", store.transform, () => store.SetActive(false));

            var gameOver = Window("GameOver", ui.transform);
            GameOver = gameOver.AddComponent<GameOverWindow>();
            GameOver.Title = Make("Title", gameOver.transform).AddComponent<UILabel>();
            GameOver.Score = Make("Score", gameOver.transform).AddComponent<UILabel>();
            GameOver.BestScore = Make("BestScore", gameOver.transform).AddComponent<UILabel>();
            GameOver.UsedBombs = Make("UsedBombs", gameOver.transform).AddComponent<UILabel>();
            GameOver.GameTime = Make("GameTime", gameOver.transform).AddComponent<UILabel>();
            // Yes starts a new game before closing the window, while Cancel only closes it.
            GameOverYes = Button("Yes", gameOver.transform, () => { Game.NewGame(); GameOver.Close(); });
            GameOver.CancelButton = Button("Cancel", gameOver.transform, GameOver.Close);

            var message = Window("MessageBox", ui.transform);
            Message = message.AddComponent<MessageBox>();
            // Title, Text, Button, Mail and SupportMailSubject are private fields of MessageBox,
            // so each is written by name. The labels are also kept on Scene for Screen to read.
            Set(Message, "Title", MessageTitle = Make("Title", message.transform).AddComponent<UILabel>());
            Set(Message, "Text", MessageText = Make("Text", message.transform).AddComponent<UILabel>());
            MessageOk = Button("Ok", message.transform, Message.Close);
            // The label on the Ok button is what Screen prints as the message's button caption.
            Set(Message, "Button", MessageButton = MessageOk.AddComponent<UILabel>());
            Set(Message, "Mail", MessageMail = Button("Mail", message.transform, Message.SendMail));
            Set(Message, "SupportMailSubject", "Support request [v" + Application.version + "]");

            // Sets the screens and windows arrays on the new component by field name.
            Set(ui.AddComponent<UI>(), "screens", new[] { Help, store });
            Set(ui.GetComponent<UI>(), "windows", new BaseWindow[] { GameOver, Message });
        }

        static GameObject Window(string name, Transform parent)
        {
            var go = Make(name, parent, false);
            go.AddComponent<Animation>();
            go.AddComponent<PlayEnableAnimation>().state = "WindowShow";
            return go;
        }

        static StoreButton PackButton(string key, Transform parent)
        {
            var go = Button(key.Length > 0 ? key : "Ad", parent, null);
            var button = go.AddComponent<StoreButton>();
            button.Key = key;
            button.Price = Make("Price", go.transform).AddComponent<UILabel>();
            // Adds one colour block over the button's own sprite: white when active, half grey
            // when not.
            button.Blocks = new[] { new WidgetColorBlock { ActiveColor = Color.white, DeactiveColor = new Color(0.5f, 0.5f, 0.5f), Widgets = new UIWidget[] { go.AddComponent<UISprite>() } } };
            return button;
        }

        /// <summary>A clickable object: NGUI's button, its collider and the click sound.</summary>
        static GameObject Button(string name, Transform parent, Action onClick)
        {
            var go = Make(name, parent);
            // Each button gets a collider, whose enabled flag Player's Click checks, and a click
            // sound naming the "click" group registered on GameSound.
            go.AddComponent<Collider>();
            go.AddComponent<UIButton>().onClick = onClick;
            Set(go.AddComponent<GameSoundButton>(), "sound", "click");
            return go;
        }

        static GameObject Make(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        static void Set(object target, string field, object value)
        {
            // GetField returns null for an unknown name, so the SetValue call throws while the
            // scene is built. Private fields declared on a base class are not found, and a value
            // of the wrong type makes SetValue throw ArgumentException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
