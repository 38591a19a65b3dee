/*
 * GameHost drives the engine without a screen. The constructor resets the engine, registers every
 * scene and loads the first one. After that, Run dispatches each typed command to Click, Tap,
 * Swipe, Key, Wait or Show and then appends a Status line. Every input turns into whole frames of
 * Step seconds, and Frame gives a newly loaded scene five extra settling frames. The promo server
 * and the default web proxy are process-wide statics, so they are set up by the first online host
 * only and shared by any hosts made after it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Assets.Scripts;
using Promo;
using UnityEngine;
using UnityEngine.UI;

namespace Runner.Host
{
    /// <summary>
    /// The host's part of the engine: runs frames at a fixed step and turns typed commands into
    /// clicks, touches and keys, as the phone would.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Seconds of game time per frame. Wait(1) runs 1 / 0.02 = 50 frames.
        /// </summary>
        public const float Step = 0.02f;

        /// <summary>
        /// Screen points where each swipe starts and ends. For example, "left" keeps y at 960 and
        /// moves x from 800 down to 200.
        /// </summary>
        private static readonly Dictionary<string, (Vector2 from, Vector2 to)> Swipes = new Dictionary<string, (Vector2, Vector2)>
        {
            ["left"] = (new Vector2(800, 960), new Vector2(200, 960)),
            ["right"] = (new Vector2(200, 960), new Vector2(800, 960)),
            ["up"] = (new Vector2(540, 600), new Vector2(540, 1400)),
            ["down"] = (new Vector2(540, 1400), new Vector2(540, 600)),
        };

        /// <summary>
        /// Static, so a later host reuses the server and proxy started by an earlier online host,
        /// even when that later host is offline.
        /// </summary>
        private static PromoServer _promo;

        /// <summary>Where the promo-settings stand-in answers, once a start has gone online.</summary>
        public static string PromoAddress { get { return _promo?.Address; } }

        /// <summary>A clean engine with every scene registered, the data folder set, and the given
        /// scene loaded. Online, the game's HTTP goes through the promo-settings stand-in as its proxy.</summary>
        public GameHost(string dataPath, string scene = "Start", bool online = false)
        {
            // Only the first online host in the process starts the server; any later one skips
            // this block.
            if (online && _promo == null)
            {
                _promo = PromoServer.Start();
                // Requests that use the .NET default proxy now go to the server's address.
                WebRequest.DefaultWebProxy = new WebProxy(_promo.Address);
            }
            Engine.Reset(dataPath);
            // Reachability follows this host's flag on every construction, independent of whether
            // the server is already running.
            Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            Scenes.Register();
            // The scene is requested, the frame is closed, and then five settling frames run, so
            // the constructor returns with the first scene already running.
            Engine.LoadLevel(scene);
            Engine.EndOfFrame();
            Settle();
        }

        /// <summary>One frame; a scene loaded at its end also gets its first frames, as a player sees
        /// a scene only once it has started and laid out what it makes.</summary>
        public void Frame(Touch? touch = null)
        {
            // The touch is set before the frame runs, so that frame's scripts can read it.
            if (touch.HasValue) Input.SetTouches(touch.Value);
            // LoadedScene is compared before and after the frame. If a click loads, say, Settings,
            // that call runs 1 + 5 frames.
            var scene = Engine.LoadedScene;
            Engine.Frame(Step);
            if (Engine.LoadedScene != scene) Settle();
        }

        private void Settle()
        {
            // Five frames at Step, which is 0.1 seconds of game time.
            for (int i = 0; i < 5; i++) Engine.Frame(Step);
        }

        public void Wait(float seconds)
        {
            // The frame count is rounded with Math.Round's default to-even rule. Wait 0.01 gives
            // 0.5, which rounds to 0 frames. A negative time also runs no frames.
            for (int i = 0, n = (int)Math.Round(seconds / Step); i < n; i++) Frame();
        }

        public void Tap()
        {
            // Began and Ended land on two consecutive frames at the same point, with no Moved
            // phase between them.
            var at = new Vector2(540, 960);
            Frame(new Touch { position = at, phase = TouchPhase.Began });
            Frame(new Touch { position = at, phase = TouchPhase.Ended });
        }

        public void Swipe(string direction)
        {
            // An unknown direction throws. Run lowercases the argument first, so "Left" also
            // works.
            if (!Swipes.TryGetValue(direction, out var s)) throw new ArgumentException("swipe left, right, up or down");
            Frame(new Touch { position = s.from, phase = TouchPhase.Began });
            // The midpoint gives one Moved frame between start and end. For "up" that is (540,
            // 1000).
            Frame(new Touch { position = (s.from + s.to) * 0.5f, phase = TouchPhase.Moved });
            Frame(new Touch { position = s.to, phase = TouchPhase.Ended });
        }

        public void Key(string code)
        {
            // Enum.Parse ignores case, so "space" finds KeyCode.Space. An unknown name throws, and
            // Main prints the message.
            Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), code, true));
            Frame();
        }

        /// <summary>Clicks the active button of that name (or path, or first line of its text); a
        /// dropdown's name with an option's text chooses that option; a toggle flips. Returns what happened.</summary>
        public string Click(string name)
        {
            // Only the first space splits. "ControlsDropdown Swipe" gives a dropdown name and an
            // option text. Toggles and buttons are still looked up by the whole name.
            var parts = name.Split(new[] { ' ' }, 2);
            var dropdown = Find<Dropdown>(parts[0]).FirstOrDefault();
            // Without an option text, or when no active dropdown has that first word as its name,
            // the command falls through to toggles and then buttons.
            if (dropdown != null && parts.Length == 2)
            {
                // The first option whose text matches ignoring case wins. The reply uses the
                // option's own spelling.
                var index = dropdown.options.FindIndex(o => string.Equals(o.text, parts[1], StringComparison.OrdinalIgnoreCase));
                if (index < 0) return "no option " + parts[1];
                dropdown.value = index;
                Frame();
                Frame();
                return "chose " + dropdown.options[index].text;
            }
            // Toggles are checked before buttons, so a toggle wins over a button with the same
            // name.
            var toggle = Find<Toggle>(name).FirstOrDefault();
            if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
                Frame();
                return name + (toggle.isOn ? " on" : " off");
            }
            var button = Find<Button>(name).FirstOrDefault();
            if (button == null) return "no active button " + name;
            // A non-interactable button reports locked and its listeners are not invoked.
            if (!button.interactable) return name + " is locked";
            // Invoke runs the click's listeners directly, then three frames pass before the reply.
            button.onClick.Invoke();
            Frame();
            Frame();
            Frame();
            return "clicked " + name;
        }

        private static IEnumerable<T> Find<T>(string name) where T : Component
        {
            // Every call rescans all scene objects and keeps only those active in the hierarchy.
            // FirstOrDefault in the callers takes the first match in SceneObjects order.
            return Engine.SceneObjects().Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<T>()).Where(c => c != null && Matches(c.gameObject, name));
        }

        private static bool Matches(GameObject go, string name)
        {
            // A name containing slashes matches any path suffix that starts on a segment boundary.
            // "Canvas/PlayButton" matches "/Canvas/PlayButton".
            if (go.name == name || Path(go).EndsWith("/" + name)) return true;
            // Only direct children are searched, and only the first child that has a Text. A text
            // of "Play\nnow" matches the name "Play".
            var label = Children(go).Select(c => c.GetComponent<Text>()).FirstOrDefault(t => t != null);
            return label != null && label.text.Split('\n')[0] == name;
        }

        private static IEnumerable<GameObject> Children(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
        }

        private static string Path(GameObject go)
        {
            // Each path segment is prefixed with "/". Child B under root A gives "/A/B".
            return go.transform.parent == null ? "/" + go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>The scene's active objects, one line each, with a renderer's colour and an image's
        /// size; a run of alike lines is counted.</summary>
        public List<string> Show()
        {
            var lines = new List<string>();
            foreach (var go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
            {
                var line = Path(go);
                if (go.tag != "Untagged") line += " #" + go.tag;
                var text = go.GetComponent<Text>();
                // Newlines become spaces so each object stays on one line.
                if (text != null) line += " \"" + text.text.Replace("\n", " ") + "\"";
                var renderer = go.GetComponent<Renderer>();
                if (renderer != null && renderer.sharedMaterial != null) line += " colour " + renderer.sharedMaterial.color;
                var image = go.GetComponent<Image>();
                if (image != null && image.sprite != null) line += " image " + image.sprite.texture.width + "x" + image.sprite.texture.height;
                // UI objects with a RectTransform get no position, so runs of identical UI lines
                // collapse as whole lines.
                if (!(go.transform is RectTransform)) line += " at " + go.transform.position;
                lines.Add(line);
            }
            var grouped = new List<string>();
            // Only adjacent lines are grouped, by their text before " at (". Three gold coins that
            // differ only in position become one line ending " x3", with the positions dropped.
            for (int i = 0; i < lines.Count;)
            {
                int n = 1;
                while (i + n < lines.Count && Shape(lines[i + n]) == Shape(lines[i])) n++;
                grouped.Add(n == 1 ? lines[i] : string.Format("{0} x{1}", Shape(lines[i]), n));
                i += n;
            }
            return grouped;
        }

        private static string Shape(string line)
        {
            // The cut is at the first " at (". A label whose text contains that sequence is also
            // cut there.
            var at = line.IndexOf(" at (", StringComparison.Ordinal);
            return at < 0 ? line : line.Substring(0, at);
        }

        /// <summary>Scene, game state, level, points, lives, and the runner's place and heading.</summary>
        public string Status()
        {
            var gm = GameManager.instance;
            var line = "[" + Engine.LoadedScene;
            // Level, points and lives appear only while a GameManager.instance exists. The
            // invariant culture writes decimals with dots.
            if (gm != null)
                line += string.Format(CultureInfo.InvariantCulture, " | state {0} | level {1} | points {2} | lives {3}", gm.State, gm.Score.Level, gm.Score.Points, gm.Score.Live);
            // The first active object tagged Player is taken as the runner. F0 rounds its y angle
            // to whole degrees.
            var runner = Engine.SceneObjects().FirstOrDefault(o => o.tag == "Player" && o.activeInHierarchy);
            if (runner != null)
                line += string.Format(CultureInfo.InvariantCulture, " | runner at {0} heading {1:F0}", runner.transform.position, runner.transform.eulerAngles.y);
            return line + "]";
        }

        /// <summary>Runs one typed command; returns false on quit.</summary>
        public bool Run(string command, Action<string> print)
        {
            // The command word is matched without regard to case. An empty or blank line returns
            // at once without printing a status.
            var words = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            var arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                // Quit returns before any status line is printed.
                case "quit": return false;
                case "click": print(Click(arg)); break;
                case "tap": Tap(); break;
                case "swipe": Swipe(arg.ToLowerInvariant()); break;
                case "key": Key(arg); break;
                // The invariant culture means "0.5" is accepted and "0,5" throws.
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "show": Show().ForEach(print); break;
                default: print("commands: click NAME, tap, swipe left|right|up|down, key KEYCODE, wait SECONDS, show, quit"); break;
            }
            print(Status());
            // The game's own quit request also ends Main's loop.
            return !Application.QuitRequested;
        }
    }
}
