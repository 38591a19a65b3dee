/*
 * Register maps each scene name to a builder that the engine runs when it loads that scene. Each
 * builder calls Loader first, either directly or through Menu, then creates the scene's controller
 * or world creator. It fills the controller's fields with placeholder objects and prefab factories
 * from Build, and wires each button's click to a controller method named as a string. The playable
 * scenes except Hexagon and Hero end with GameView, which adds the tagged camera and overlay.
 * Tile, road and obstacle boxes all place the walking surface at y = -0.1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.Player;
using Assets.Scripts.UI;
using Assets.Scripts.World;
using Gestures;
using UnityEngine;
using UnityEngine.UI;
using UnityGameApp;
using static Runner.Host.Build;

namespace Runner.Host
{
    /// <summary>
    /// The game's scenes, built in code from the project's components with blank placeholders for
    /// the art. Buttons are named after the controller field they fill, or else after the method
    /// their click calls, without "Click".
    /// </summary>
    public static class Scenes
    {
        /// <summary>Clip names in the order of the Sounds indexes.</summary>
        public static readonly string[] SoundNames = { "LevelUp", "Coins", "GameOver", "Dead", "Live", "Click", "Jump", "Ready", "Go", "Slide", "LeftRight" };

        /// <summary>A straight tile is this long; its pivot is the middle of its far edge.</summary>
        public const float TileLength = 100;

        /// <summary>
        /// These names are what LoadLevel and the --scene flag take. "Game2" is built by GameScene.
        /// The five landscape names share one builder and differ only in the creator type, passed
        /// through a lambda.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Start", StartScene);
            Engine.RegisterScene("Settings", SettingsScene);
            Engine.RegisterScene("SelectLevel", SelectLevelScene);
            Engine.RegisterScene("NextLevel", NextLevelScene);
            Engine.RegisterScene("GameOver", GameOverScene);
            Engine.RegisterScene("EndGame", EndGameScene);
            Engine.RegisterScene("Pause", PauseScene);
            Engine.RegisterScene("Game2", GameScene);
            Engine.RegisterScene("Way", WayScene);
            Engine.RegisterScene("Desert", () => LandscapeScene<DesertLevelCreator>());
            Engine.RegisterScene("Forest", () => LandscapeScene<ForestLevelCreator>());
            Engine.RegisterScene("Snow", () => LandscapeScene<SnowLevelCreator>());
            Engine.RegisterScene("Vulcano", () => LandscapeScene<VulcanoLevelCreator>());
            Engine.RegisterScene("Water", () => LandscapeScene<WaterLevelCreator>());
            Engine.RegisterScene("Hexagon", HexagonScene);
            Engine.RegisterScene("Hero", HeroScene);
        }

        /// <summary>Every scene starts with a Loader holding the two manager prefabs.</summary>
        private static void Loader()
        {
            // Engine.Prefab receives a factory, and the object it returns is handed to the Loader
            // component's fields.
            var gameManager = Engine.Prefab(() =>
            {
                // GameManager, GameSettings and GameScore share one object. The host's Status
                // reads State and Score through GameManager.instance.
                var go = new GameObject("GameManager", typeof(GameManager), typeof(GameSettings), typeof(GameScore));
                go.GetComponent<GameManager>().GAv4 = Obj("GAv4", go.transform, Vector3.zero, typeof(GoogleAnalyticsV4));
                return go;
            });
            var soundManager = Engine.Prefab(() =>
            {
                var go = new GameObject("SoundManager", typeof(SoundManagerController));
                // One clip is made per name, in array order, so Sounds[0] is "LevelUp" and
                // Sounds[5] is "Click".
                go.GetComponent<SoundManagerController>().Sounds = SoundNames.Select(n => new AudioClip(n)).ToList();
                return go;
            });
            // The Loader is a plain root object built fresh with each scene.
            var loader = new GameObject("Loader", typeof(Loader)).GetComponent<Loader>();
            loader.gameManager = gameManager;
            loader.soundManager = soundManager;
        }

        private static T Menu<T>() where T : MonoBehaviour
        {
            Loader();
            // The controller sits on a root UI object named Canvas. Every menu button, text and
            // dropdown below is its child.
            var controller = Ui<T>("Canvas", null);
            // The gesture controller hands its swipes to a SceneController beside it.
            if (controller is SceneController) controller.gameObject.AddComponent<SimpleDirectionGestureController>();
            return controller;
        }

        private static void StartScene()
        {
            // Buttons cuts off "Click", so these appear as MenuButton, LeaderBoardButton,
            // RateAppButton and ExitButton for the host's click command.
            Buttons(Menu<StartSceneController>(), "MenuButtonClick", "LeaderBoardButtonClick", "RateAppButtonClick", "ExitButtonClick");
        }

        private static Button PlayerTypeButton(string name, Transform parent, SettingsSceneController c, string method)
        {
            var button = Button(name, parent, c, method);
            // The script's Button field points back at the button it sits on. Its three images are
            // children of that button.
            var script = button.gameObject.AddComponent<PlayerTypeButtonScript>();
            script.Button = button;
            script.TypeImage = Ui<Image>("TypeImage", button.transform);
            script.SelectedImage = Ui<Image>("SelectedImage", button.transform);
            script.LockImage = Ui<Image>("LockImage", button.transform);
            return button;
        }

        private static void SettingsScene()
        {
            var c = Menu<SettingsSceneController>();
            var t = c.transform;
            c.LevelText = Text("LevelText", t);
            // These buttons take the controller field's name, PlayerType1 to PlayerType3, not the
            // method's.
            c.PlayerType1 = PlayerTypeButton("PlayerType1", t, c, "PlayerType1ButtunClick");
            c.PlayerType2 = PlayerTypeButton("PlayerType2", t, c, "PlayerType2ButtunClick");
            c.PlayerType3 = PlayerTypeButton("PlayerType3", t, c, "PlayerType3ButtunClick");
            c.SoundButtonOn = Button("SoundButtonOn", t, c, "SoundOnButtonClick");
            c.SoundButtonOff = Button("SoundButtonOff", t, c, "SoundOffButtonClick");
            // The options are the enum's names as Enum.GetNames orders them, by value, so an
            // option's index is that name's place in the list.
            c.ControlsDropdown = Dropdown("ControlsDropdown", t, typeof(ControlTypes), c, "ControlsDropdownChanged");
            c.DifficultyDropdown = Dropdown("DifficultyDropdown", t, typeof(Difficulties), c, "DifficultyDropdownChanged");
            Buttons(c, "PlayButtonClick", "SelectLevelButtonClick", "LeaderBoardButtonClick", "RateAppButtonClick", "ExitButtonClick");
        }

        private static void SelectLevelScene()
        {
            var c = Menu<SelectLevelSceneController>();
            // The level-button prefab reaches the controller only through the panel prefab's
            // GroupButtonsController.
            var levelButton = Engine.Prefab(() =>
            {
                var go = Ui("LevelButton", null, typeof(Image), typeof(Button), typeof(LevelButtonController));
                var b = go.GetComponent<LevelButtonController>();
                b.ButtonText = Text("ButtonText", go.transform);
                b.LockImage = Ui<Image>("LockImage", go.transform);
                b.ImageStar1 = Ui<Image>("ImageStar1", go.transform);
                b.ImageStar2 = Ui<Image>("ImageStar2", go.transform);
                b.ImageStar3 = Ui<Image>("ImageStar3", go.transform);
                b.ImageStarEmpty1 = Ui<Image>("ImageStarEmpty1", go.transform);
                b.ImageStarEmpty2 = Ui<Image>("ImageStarEmpty2", go.transform);
                b.ImageStarEmpty3 = Ui<Image>("ImageStarEmpty3", go.transform);
                // Each level button's click goes to its own LevelButtonController, not to the
                // scene controller.
                go.GetComponent<Button>().onClick.AddPersistentListener(b, "ButtonClick");
                return go;
            });
            c.LevelPanelPrefab = Engine.Prefab(() =>
            {
                var go = Ui("LevelPanel", null, typeof(GroupButtonsController));
                go.GetComponent<GroupButtonsController>().LevelButtonPrefab = levelButton;
                return go;
            });
            // These names are given explicitly because Buttons always drops the last five
            // characters. "UpLevelsClickButton" would become "UpLevelsClickB".
            Button("UpLevelsButton", c.transform, c, "UpLevelsClickButton");
            Button("DownLevelButton", c.transform, c, "DownLevelClickButton");
            Buttons(c, "MenuButtonClick", "PlayButtonClick");
        }

        private static void NextLevelScene()
        {
            var c = Menu<NextLevelSceneController>();
            // This scene has no buttons, only the level number text.
            c.LevelNumber = Text("LevelNumber", c.transform);
        }

        private static void GameOverScene()
        {
            Buttons(Menu<GameOverSceneController>(), "RestartButtonClick", "MenuButtonClick", "ExitButtonClick");
        }

        private static void EndGameScene()
        {
            var c = Menu<EndGameSceneController>();
            var t = c.transform;
            c.AppButton1 = Button("AppButton1", t, c, "App1ButtonClick");
            c.AppButton2 = Button("AppButton2", t, c, "App2ButtonClick");
            c.AppButton3 = Button("AppButton3", t, c, "App3ButtonClick");
            c.AppText1 = Text("AppText1", t);
            c.AppText2 = Text("AppText2", t);
            c.AppText3 = Text("AppText3", t);
            Buttons(c, "CloseButtonClick", "MenuButtonClick");
            // The modal panel is a child of the canvas. Its AppButton and CloseButton call the
            // ModalPanelController, not the scene controller.
            c.ModalPanel = Ui("ModalPanel", t, typeof(ModalPanelController));
            var modal = c.ModalPanel.GetComponent<ModalPanelController>();
            modal.AppText = Text("AppText", c.ModalPanel.transform);
            modal.AppButton = Button("AppButton", c.ModalPanel.transform, modal, "AppButtonClick");
            modal.CloseButton = Button("CloseButton", c.ModalPanel.transform, modal, "CloseButtonClick");
        }

        private static void PauseScene()
        {
            Buttons(Menu<PauseSceneController>(), "PlayButtonClick", "ResumeButtonClick", "MenuButtonClick", "ExitButtonClick");
        }

        /// <summary>The camera and the overlay that the runner looks up by tag.</summary>
        private static void GameView()
        {
            // The camera starts 5 up and 10 behind the origin and is tagged MainCamera.
            var camera = Obj("Main Camera", null, new Vector3(0, 5, -10), typeof(SmoothFollowScript));
            camera.tag = ItemTags.MainCamera;

            // The overlay is a root UI object tagged GUI. Every label, image and button below is
            // its direct child, apart from the help toggle and the start button.
            var gui = Ui("GUI", null, typeof(GameGUIController));
            gui.tag = ItemTags.GUI;
            var g = gui.GetComponent<GameGUIController>();
            var t = gui.transform;
            // The points label starts at "0". The level label starts empty.
            g.PointsValueLabel = Text("PointsValueLabel", t, "0");
            g.LevelValueLabel = Text("LevelValueLabel", t);
            g.Live1 = Ui<Image>("Live1", t);
            g.Live2 = Ui<Image>("Live2", t);
            g.Live3 = Ui<Image>("Live3", t);
            g.Live4 = Ui<Image>("Live4", t);
            g.Live5 = Ui<Image>("Live5", t);
            g.ImageStar1 = Ui<Image>("ImageStar1", t);
            g.ImageStar2 = Ui<Image>("ImageStar2", t);
            g.ImageStar3 = Ui<Image>("ImageStar3", t);
            g.DeadText = Text("DeadText", t, "Tap to go on");
            g.TestText = Text("TestText", t);
            g.HighScoreText = Text("HighScoreText", t, "New high score");
            // This gives a PauseButton child that calls PauseButtonClick.
            Buttons(g, "PauseButtonClick");
            // PausePanel is an empty object. The pause label and buttons are its siblings under
            // GUI, not its children.
            g.PausePanel = Ui("PausePanel", t);
            g.PauseTextLabel = Text("PauseTextLabel", t, "Pause");
            // Named after the field, so the host clicks PlayButton even though the method is
            // ResumeButtonClick.
            g.PlayButton = Button("PlayButton", t, g, "ResumeButtonClick");
            g.MenuButton = Button("MenuButton", t, g, "MenuButtonClick");
            g.SkipButton = Button("SkipButton", t, g, "SkipButtonClick");
            g.SoundButtonOn = Button("SoundButtonOn", t, g, "SoundOnButtonClick");
            g.SoundButtonOff = Button("SoundButtonOff", t, g, "SoundOffBtuunClick");
            g.LeftButton = Button("LeftButton", t, g, "TurnLeftButtonClick");
            g.RightButton = Button("RightButton", t, g, "TurnRighButtonClick");
            g.JumpButton = Button("JumpButton", t, g, "JumpButtonClick");
            g.StartPanel = Ui("StartPanel", t);
            // The toggle starts on, and the host's "click HelpToggle" flips it.
            g.HelpToggle = Ui<Toggle>("HelpToggle", g.StartPanel.transform);
            g.HelpToggle.isOn = true;
            // The start button sits inside StartPanel and is not kept in any field.
            Button("StartButton", g.StartPanel.transform, g, "StartButtonClick");
        }

        /// <summary>Three runners, one per PlayerTypes value, each with its shield.</summary>
        private static List<GameObject> Players()
        {
            // Select hands each factory its own i, so the prefabs are Player1, Player2 and
            // Player3. The Player tag is what Status and Show use to pick out the runner.
            return Enumerable.Range(1, 3).Select(i => Engine.Prefab(() =>
            {
                var go = new GameObject("Player" + i, typeof(PlayerController)) { tag = ItemTags.Player };
                var cover = Obj("CoverEffect", go.transform, Vector3.zero);
                // The shield child starts inactive.
                cover.SetActive(false);
                go.GetComponent<PlayerController>().CoverEffect = cover;
                return go;
            })).ToList();
        }

        /// <summary>A coin or a life: a small trigger that the runner picks up.</summary>
        private static GameObject Pickup(string name, bool live)
        {
            return Engine.Prefab(() =>
            {
                // A 0.6 cube trigger with no tag. IsLive is what tells a life from a coin.
                var go = Box(name, null, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), "Untagged", true);
                go.AddComponent<PickupItemController>().IsLive = live;
                return go;
            });
        }

        /// <summary>A road box whose top is at y = -0.1, where the runner's feet rest.</summary>
        private static void Road(Transform t, float xMin, float xMax, float zMin, float zMax)
        {
            // The box is 1 high and centred at -0.6, so it spans y -1.1 to -0.1. Road(t, -3, 3,
            // -100, 0) gives centre (0, -0.6, -50) and size (6, 1, 100).
            Box("Road", t, new Vector3((xMin + xMax) / 2, -0.6f, (zMin + zMax) / 2), new Vector3(xMax - xMin, 1, zMax - zMin));
        }

        /// <summary>A 100 by 100 tile over a Ground floor, pivot at the middle of its far edge.</summary>
        private static GameObject Tile(string name, Direction direction, float angle, Vector3 livePoint, Action<Transform> lay)
        {
            return Engine.Prefab(() =>
            {
                var go = Obj(name, null, Vector3.zero, typeof(BlockController));
                // The tile is turned about y by angle degrees. Its contents are laid in the tile's
                // own space before that turn applies.
                go.transform.rotation = Quaternion.Euler(0, angle, 0);
                var block = go.GetComponent<BlockController>();
                block.Direction = direction;
                block.LivePoint = Obj("LivePoint", go.transform, livePoint);
                // Floor spans x -50 to 50, z -100 to 0, and y -3.5 to -2.5, well below the road
                // top at -0.1. It is tagged Ground.
                Box("Floor", go.transform, new Vector3(0, -3, -TileLength / 2), new Vector3(TileLength, 1, TileLength), ItemTags.Ground);
                lay(go.transform);
                return go;
            });
        }

        /// <summary>Straight road with a low obstacle in the middle lane and a high one in the left lane.</summary>
        private static void Straight(Transform t)
        {
            // The road is 6 wide, so the lanes are x -3 to -1, -1 to 1, and 1 to 3.
            Road(t, -3, 3, -TileLength, 0);
            // Spans y -0.1 to 0.7 across the middle lane at z -40.
            Box("LowObstacle", t, new Vector3(0, 0.3f, -40), new Vector3(2, 0.8f, 0.5f), ItemTags.EnemytItem);
            // Spans y 0.8 to 2.3 across the left lane at z -20, leaving a gap of 0.9 above the
            // road.
            Box("HighObstacle", t, new Vector3(-2, 1.55f, -20), new Vector3(2, 1.5f, 0.5f), ItemTags.EnemytItem);
        }

        /// <summary>A junction's turn area: a RotateBlock trigger over the lane triggers, the lanes
        /// in the order the runner crosses them.</summary>
        private static void Junction(Transform t, Vector3 center, Vector3 size, Vector3 firstLane, Vector3 laneStep, Vector3 laneSize, params string[] lanes)
        {
            // Lane boxes are children of the RotateBlock, so their positions are relative to its
            // centre. Each lane's tag equals its name.
            var rotate = Box("RotateBlock", t, center, size, ItemTags.RotateBlock, true);
            for (int i = 0; i < lanes.Length; i++)
                Box(lanes[i], rotate.transform, firstLane + laneStep * i, laneSize, lanes[i], true);
        }

        /// <summary>The eight tiles in WorldManager.GetPrefabIndex order.</summary>
        private static List<GameObject> Tiles()
        {
            // The middle of the tile on the road surface, used as the LivePoint of turning tiles.
            var center = new Vector3(0, -0.1f, -TileLength / 2);
            // 10 units in from the near end (z -90), used as the LivePoint of straight tiles and
            // the finish.
            var entry = new Vector3(0, -0.1f, -TileLength + 10);
            // Lane boxes are 2 deep along the axis the runner crosses them on. They are 6 across
            // so they cover the whole road.
            var alongZ = new Vector3(6, 4, 2);
            var alongX = new Vector3(2, 4, 6);
            return new List<GameObject>
            {
                Tile("Forward", Direction.Forward, 0, entry, Straight),
                Tile("ForwardToLeft", Direction.ForwardToLeft, 0, center, t =>
                {
                    // The forward road stops at z -27, and the side road runs from the centre out
                    // to the tile's left edge at x -50 across z -53 to -47.
                    Road(t, -3, 3, -TileLength, -27);
                    Road(t, -TileLength / 2, 3, -53, -47);
                    Junction(t, new Vector3(0, 1, -40), new Vector3(6, 4, 26), new Vector3(0, 0, -12), new Vector3(0, 0, 2), alongZ, ItemTags.LineLeft, ItemTags.LineMiddle, ItemTags.LineRight);
                }),
                Tile("ForwardToRight", Direction.ForwardToRight, 0, center, t =>
                {
                    // This mirrors ForwardToLeft to the right edge, with the lane order reversed.
                    Road(t, -3, 3, -TileLength, -27);
                    Road(t, -3, TileLength / 2, -53, -47);
                    Junction(t, new Vector3(0, 1, -40), new Vector3(6, 4, 26), new Vector3(0, 0, -12), new Vector3(0, 0, 2), alongZ, ItemTags.LineRight, ItemTags.LineMiddle, ItemTags.LineLeft);
                }),
                Tile("LeftHorizontal", Direction.LeftHorizontal, 270, entry, Straight),
                Tile("RightHorizontal", Direction.RightHorizontal, 90, entry, Straight),
                Tile("LeftToForward", Direction.LeftToForward, 0, center, t =>
                {
                    // The side road runs from the right edge at x 50 to x -23 and meets a forward
                    // road that goes on to the far edge at z 0.
                    Road(t, -23, TileLength / 2, -53, -47);
                    Road(t, -3, 3, -47, 0);
                    // The RotateBlock spans x -23 to 3. Lanes at x -10 + 12, 10 and 8 give x 2, 0
                    // and -2, crossed as right, middle, left.
                    Junction(t, new Vector3(-10, 1, -50), new Vector3(26, 4, 6), new Vector3(12, 0, 0), new Vector3(-2, 0, 0), alongX, ItemTags.LineRight, ItemTags.LineMiddle, ItemTags.LineLeft);
                }),
                Tile("RightToForward", Direction.RightToForward, 0, center, t =>
                {
                    // This mirrors LeftToForward. The lanes sit at x 10 - 12, -10 and -8, which is
                    // -2, 0 and 2.
                    Road(t, -TileLength / 2, 23, -53, -47);
                    Road(t, -3, 3, -47, 0);
                    Junction(t, new Vector3(10, 1, -50), new Vector3(26, 4, 6), new Vector3(-12, 0, 0), new Vector3(2, 0, 0), alongX, ItemTags.LineLeft, ItemTags.LineMiddle, ItemTags.LineRight);
                }),
                Tile("Finish", Direction.Finish, 0, entry, t =>
                {
                    Road(t, -3, 3, -TileLength, 0);
                    // A 6 by 3 box across the full road width at mid-tile, spanning y -0.1 to 2.9.
                    Box("FinishItem", t, new Vector3(0, 1.4f, -TileLength / 2), new Vector3(6, 3, 0.5f), ItemTags.FinishItem);
                }),
            };
        }

        private static void GameScene()
        {
            Loader();
            var world = new GameObject("WorldManager", typeof(WorldManager)).GetComponent<WorldManager>();
            world.PlayerPrefabs = Players();
            world.CoinsPrefabs = new List<GameObject> { Pickup("GoldCoin", false), Pickup("SilverCoin", false) };
            world.LivePrefab = Pickup("Live", true);
            world.TilesPrefabs = Tiles();
            // The world is given the same 100 that the tile builders lay out.
            world.TileLenght = TileLength;
            GameView();
        }

        /// <summary>A block of the climbing track: 2.7 wide, its top at y = -0.1.</summary>
        private static GameObject WayBlock(string name, bool roadQuad = false)
        {
            return Engine.Prefab(() =>
            {
                var go = Obj(name, null, Vector3.zero, typeof(BlockController));
                // The box is centred at -0.6 and 1 high, so the top is at -0.1. The block is 2.7
                // square.
                Box("Road", go.transform, new Vector3(0, -0.6f, 0), new Vector3(2.7f, 1, 2.7f));
                go.GetComponent<BlockController>().LivePoint = Obj("LivePoint", go.transform, Vector3.zero);
                // Only blocks built with roadQuad get a RoadQuard child with a renderer and a
                // "Road" material. In these scenes that is only WayScene's Forward.
                if (roadQuad) Obj("RoadQuard", go.transform, Vector3.zero, typeof(MeshRenderer)).GetComponent<Renderer>().sharedMaterial = new Material("Road");
                return go;
            });
        }

        /// <summary>Obstacles, low and high in turn. For the straight levels each carries its own
        /// block, whose live point lies 6 units before it, so a runner that hits one respawns there.</summary>
        private static List<GameObject> Barriers(int count, bool withBlock)
        {
            return Enumerable.Range(0, count).Select(i => Engine.Prefab(() =>
            {
                // Even indexes are low (y 0 to 0.8); odd indexes are high (y 1.2 to 2.0). Barrier0
                // is low and Barrier1 is high.
                var center = new Vector3(0, i % 2 == 0 ? 0.4f : 1.6f, 0);
                var size = new Vector3(1, 0.8f, 0.3f);
                if (!withBlock)
                {
                    var barrier = Box("Barrier" + i, null, Vector3.zero, size, ItemTags.EnemytItem);
                    // Without a block the object's origin stays at y 0, and only the collider is
                    // lifted to the barrier's height.
                    barrier.GetComponent<BoxCollider>().center = center;
                    return barrier;
                }
                var go = Obj("Barrier" + i, null, Vector3.zero, typeof(BlockController));
                // With a block the barrier is a child at the same height, and the live point sits
                // on the road surface 6 units back along z.
                go.GetComponent<BlockController>().LivePoint = Obj("LivePoint", go.transform, new Vector3(0, -0.1f, -6));
                Box("Block", go.transform, center, size, ItemTags.EnemytItem);
                return go;
            })).ToList();
        }

        private static void WayScene()
        {
            Loader();
            var c = new GameObject("Way", typeof(BaseWayWorldCreator)).GetComponent<BaseWayWorldCreator>();
            c.ForwardPrefab = WayBlock("Forward", true);
            c.UpPrefab = WayBlock("Up");
            c.TurnPrefab = WayBlock("Turn");
            c.FinishPrefab = WayBlock("Finish");
            // The step block has the same 2.7 footprint as a way block.
            c.StepBlockPrefab = Engine.Prefab(() => Box("StepBlock", null, Vector3.zero, new Vector3(2.7f, 0.914f, 2.7f)));
            c.GoldCoinPrefab = Pickup("GoldCoin", false);
            c.SilverCoinPrefab = Pickup("SilverCoin", false);
            // Four bare barriers, Barrier0 to Barrier3, with no blocks.
            c.BarriersPrefab = Barriers(4, false);
            c.PlayerPrefabs = Players();
            // Three road materials, handed to the creator in this order.
            c.Materials = new List<Material> { new Material("RoadBlue"), new Material("RoadGreen"), new Material("RoadRed") };
            GameView();
        }

        /// <summary>A straight level: its creator, a Finish with a finish line and a floor past the
        /// road's end, the camera and the overlay.</summary>
        private static void LandscapeScene<T>() where T : BaseWorldCreator
        {
            Loader();
            // The Finish object stays at the origin with no BlockController.
            var finish = new GameObject("Finish") { tag = ItemTags.Finish };
            Box("FinishLine", finish.transform, new Vector3(0, 1.4f, 0), new Vector3(6, 3, 0.5f), ItemTags.FinishItem);
            // The floor runs 10 deep, with its top at -0.1 like the road.
            Box("FinishFloor", finish.transform, new Vector3(0, -0.6f, 0), new Vector3(6, 1, 10));
            // The creator object takes its type's name, for example DesertLevelCreator.
            var c = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
            c.RoadPrefab = Engine.Prefab(() => Box("Road", null, Vector3.zero, new Vector3(6, 1, 4)));
            // The centre is set on the object returned by Engine.Prefab, after its factory has
            // run. With the origin at y 0, the top of this 6 by 4 road lands at -0.1.
            c.RoadPrefab.GetComponent<BoxCollider>().center = new Vector3(0, -0.6f, 0);
            c.GoldCoinPrefab = Pickup("GoldCoin", false);
            c.SilverCoinPrefab = Pickup("SilverCoin", false);
            c.LiveItemPrefab = Pickup("LiveItem", true);
            // Six barriers, each carrying its own block and live point.
            c.BarriersPrefabs = Barriers(6, true);
            // Three empty objects named Land0 to Land2.
            c.LandPrefabs = Enumerable.Range(0, 3).Select(i => Engine.Prefab(() => Obj("Land" + i, null, Vector3.zero))).ToList();
            c.PlayerPrefabs = Players();
            GameView();
        }

        private static void HexagonScene()
        {
            Loader();
            // This scene calls no GameView, so it has no MainCamera- or GUI-tagged object.
            var c = new GameObject("Hexagon", typeof(HexagonWorldCreator)).GetComponent<HexagonWorldCreator>();
            c.ForwardPrefab = WayBlock("HexForward");
            c.TurnPrefab = WayBlock("HexTurn");
            c.FinishPrefab = WayBlock("HexFinish");
            c.GoldCoinPrefab = Pickup("GoldCoin", false);
            c.SilverCoinPrefab = Pickup("SilverCoin", false);
            // A 1-unit trigger cube with no tag.
            c.BoxPrefab = Engine.Prefab(() => Box("PowerUpBox", null, Vector3.zero, Vector3.one, "Untagged", true));
            c.PlayerPrefabs = Players();
        }

        /// <summary>The rigidbody hero on a floor with point and enemy items ahead, a camera that
        /// follows it, and the small effects.</summary>
        private static void HeroScene()
        {
            Loader();
            // The floor spans z -10 to 110 and x -5 to 5, with its top at y 0 rather than -0.1.
            Box("Floor", null, new Vector3(0, -0.5f, 50), new Vector3(10, 1, 120));
            // The hero stays at the origin and is tagged Player, so Status reports it as the
            // runner.
            var hero = new GameObject("Hero", typeof(HeroController), typeof(CapsuleCollider), typeof(SwipeMessenger)) { tag = ItemTags.Player };
            hero.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
            foreach (var z in new[] { 5f, 10f })
                Box("PointItem", null, new Vector3(0, 0.5f, z), Vector3.one, "PointItem").AddComponent<MeshRenderer>().sharedMaterial = new Material("Point");
            Box("EnemyItem", null, new Vector3(0, 0.5f, 15), Vector3.one, ItemTags.EnemytItem);
            Obj("FollowCamera", null, new Vector3(0, 8, -6), typeof(FollowCameraController));
            // A child of the hero, so it starts 2 to the right, 1 up and 4 ahead of the hero.
            Obj("Bobbing", hero.transform, new Vector3(2, 1, 4), typeof(AnimationPositionController)).GetComponent<AnimationPositionController>().OvverideY = true;
            var pulse = Obj("Pulse", null, new Vector3(-2, 1, 4), typeof(MeshRenderer), typeof(ColorController));
            // Pulse has a material of its own, which Show prints as its colour.
            pulse.GetComponent<Renderer>().sharedMaterial = new Material("Pulse") { color = new Color(0.5f, 0.2f, 0.2f) };
            var pulseAll = Obj("PulseAll", null, new Vector3(-2, 1, 8), typeof(MeshRenderer), typeof(MaterialController));
            // The chained assignment puts one material object on both the renderer and the
            // MaterialController. A colour the controller sets on that material is the one Show
            // prints.
            pulseAll.GetComponent<Renderer>().sharedMaterial = pulseAll.GetComponent<MaterialController>().Material = new Material("Shared") { color = new Color(0.5f, 0.2f, 0.2f) };
        }
    }
}
