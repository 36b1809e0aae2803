// One run of the game in the player: the start (build index 0) and the typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Holds the start settings that the Session constructor applies: screen size (1920×1080 unless
    /// changed) and the contact-us flag.
    /// </summary>
    public class Options
    {
        public int Width = 1920, Height = 1080;
        public bool ContactUs;

        /// <summary>
        /// Parses WIDTHxHEIGHT with a lower-case x. "1280x720" gives 1280 and 720; "1280x", "0x720"
        /// and "1280X720" return false.
        /// </summary>
        public static bool TryScreen(string text, out int width, out int height)
        {
            width = height = 0;
            var p = text.Split('x');
            return p.Length == 2 && int.TryParse(p[0], out width) && int.TryParse(p[1], out height) && width > 0 && height > 0;
        }
    }

    public class Session
    {
        /// <summary>
        /// Spreads a pointer move over five frames.
        /// </summary>
        const int MoveFrames = 5;

        /// <summary>
        /// The engine, preferences and build state are reset and the options applied before build
        /// index 0 is loaded.
        /// </summary>
        public Session(Options options)
        {
            Engine.Reset();
            PlayerPrefs.Reload();
            Screen.width = options.Width;
            Screen.height = options.Height;
            AndroidJavaObject.ContactUsControl = options.ContactUs;
            Build.Reset();
            BuildList.Register();
            Engine.LoadSceneNow(0);
        }

        public bool Quit => Engine.QuitRequested;

        /// <summary>The end of a run: the application quits and saves its preferences.</summary>
        public void End() => Engine.Quit();

        static void Say(string line) => Engine.Output(line);

        /// <summary>
        /// Drops everything from '#' and splits on whitespace, and ignores empty lines. For
        /// example, "drag Bucket CastleSpot 1 # build" runs drag with Bucket, CastleSpot and 1. A
        /// CommandException is printed and the run goes on, while any other exception propagates.
        /// </summary>
        public void Execute(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            try { Run(w[0], w.Skip(1).ToArray()); }
            catch (CommandException e) { Say("[player] " + e.Message); }
            if (Quit) Say("[player] the game quit");
        }

        /// <summary>
        /// Marks errors in the typed command, which Execute reports without stopping the run.
        /// </summary>
        class CommandException : Exception { public CommandException(string m) : base(m) { } }

        void Run(string command, string[] a)
        {
            switch (command)
            {
                // Needs a reachable UI object. It presses on what the press would hit at the
                // object's position and releases at once, taking two frames.
                case "tap":
                    Need(a, 1);
                    var tapped = Ui(a[0]);
                    Press(ScreenOf(tapped), Hit(tapped));
                    Release();
                    break;
                case "press":
                    // Two arguments are read as a screen point and anything else as an object
                    // name, so a two-word input that is not numeric fails as "not a screen point".
                    if (a.Length == 2) Press(Point(a), UiAt(Point(a)));
                    else { Need(a, 1); var o = Object(a[0]); Press(ScreenOf(o), Hit(o)); }
                    break;
                case "move":
                    if (a.Length == 2) Move(Point(a), UiAt(Point(a)));
                    else { Need(a, 1); var o = Object(a[0]); Move(ScreenOf(o), o); }
                    break;
                case "release": Release(); break;
                // Presses on the item, moves over MoveFrames frames onto the target, holds (0.5 s
                // by default), then releases. "drag Bucket CastleSpot 2" holds for 2 s.
                case "drag":
                    if (a.Length < 2) throw new CommandException("drag needs ITEM TARGET [SECONDS]");
                    var item = Object(a[0]);
                    var target = Object(a[1]);
                    float hold = a.Length > 2 ? Seconds(a[2]) : 0.5f;
                    Press(ScreenOf(item), Hit(item));
                    Move(ScreenOf(target), target);
                    Engine.Run(hold);
                    Release();
                    break;
                case "key":
                    Need(a, 1);
                    // Enum.TryParse is case-sensitive here and also accepts numeric strings.
                    // KeyCode.None is refused.
                    if (!Enum.TryParse(a[0], out KeyCode key) || key == KeyCode.None) throw new CommandException($"unknown key {a[0]} (Escape, Backspace)");
                    // Down and up fall in separate frames, so one frame sees the key held.
                    Input.HostKeyDown(key);
                    Engine.Step();
                    Input.HostKeyUp(key);
                    Engine.Step();
                    break;
                case "wait":
                    Need(a, 1);
                    Engine.Run(Seconds(a[0]));
                    break;
                case "show":
                    // With a name, only that object's subtree is described, and it must be active.
                    // Without one, every active root is described.
                    var roots = a.Length > 0 ? new[] { Object(a[0]) } : Engine.Roots.Where(r => r.activeSelf).ToArray();
                    var text = new StringBuilder();
                    foreach (var r in roots) Describe(r, 0, text);
                    Say(text.ToString().TrimEnd());
                    break;
                case "scene":
                    Say("[player] scene " + Engine.ActiveScene);
                    break;
                default:
                    throw new CommandException($"unknown command {command} (tap, press, move, release, drag, key, wait, show, scene)");
            }
        }

        static void Need(string[] a, int n)
        {
            if (a.Length < n) throw new CommandException("missing argument");
        }

        static float Seconds(string s) =>
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) && f >= 0 ? f : throw new CommandException("not a number of seconds: " + s);

        static Vector2 Point(string[] a) =>
            float.TryParse(a[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)
                ? new Vector2(x, y) : throw new CommandException("not a screen point: " + string.Join(" ", a));

        /// <summary>An object by name, or by a path a/b/c whose first part may sit anywhere; active
        /// ones first.</summary>
        public static GameObject Find(string name)
        {
            // Splitting into at most two parts keeps the rest of the path whole. For
            // "PopUpBook/AnimationHolder/Body", every PopUpBook anywhere, inactive ones included,
            // is searched for AnimationHolder/Body below it.
            var parts = name.Split('/', 2);
            var all = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Where(t => t.name == parts[0])
                .Select(t => parts.Length == 1 ? t : t.Find(parts[1])).Where(t => t != null).Select(t => t.gameObject).ToList();
            // Prefers the first match that is active in the hierarchy and falls back to the first
            // match at all.
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }

        static GameObject Object(string name)
        {
            // A missing object and an inactive one give different messages.
            var go = Find(name) ?? throw new CommandException($"no object {name} in scene {Engine.ActiveScene}");
            if (!go.activeInHierarchy) throw new CommandException($"{name} is not active");
            return go;
        }

        static bool Reachable(GameObject go) => UnityEngine.EventSystems.EventSystem.current.CanReach(go);

        static GameObject Ui(string name)
        {
            var go = Object(name);
            if (!Reachable(go)) throw new CommandException($"{name} can't be tapped: no enabled GraphicRaycaster above it");
            return go;
        }

        /// <summary>What a press at a UI object's point reaches among it and what it holds (a covering
        /// child takes it), or the object itself; nothing when no raycaster reaches it.</summary>
        static GameObject Hit(GameObject go) => Reachable(go) ? UiAt(ScreenOf(go), go) ?? go : null;

        /// <summary>The UI object a press at a screen point reaches: the last drawn (lowest in the
        /// hierarchy) enabled raycast-target graphic whose rect holds the point, among within and
        /// its children when given, else among all.</summary>
        static GameObject UiAt(Vector2 point, GameObject within = null)
        {
            // Each later match overwrites hit, so the last graphic in hierarchy order wins. A
            // point on an edge counts as inside.
            GameObject hit = null;
            var corners = new Vector3[4];
            foreach (var g in (within != null ? new[] { within } : Engine.Roots).SelectMany(r => r.GetComponentsInChildren<Graphic>()))
            {
                // Skips disabled graphics, graphics that are not raycast targets, unreachable
                // objects, and anything without a RectTransform.
                if (!g.enabled || !g.raycastTarget || !Reachable(g.gameObject) || !(g.transform is RectTransform rt)) continue;
                rt.GetWorldCorners(corners);
                // GetWorldCorners lists bottom-left first and top-right third, which gives the
                // rect's screen minimum and maximum.
                Vector2 min = ScreenAt(corners[0]), max = ScreenAt(corners[2]);
                if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y) hit = g.gameObject;
            }
            return hit;
        }

        /// <summary>
        /// Uses the transform's position, which is its pivot.
        /// </summary>
        static Vector2 ScreenOf(GameObject go) => ScreenAt(go.transform.position);

        static Vector2 ScreenAt(Vector3 p)
        {
            var cam = Camera.main;
            // Without a camera, one world unit is a tenth of the screen height, measured from the
            // centre. On 1920×1080, (2, 1) maps to (1176, 648).
            return cam != null ? (Vector2)cam.WorldToScreenPoint(p)
                : new Vector2(UnityEngine.Screen.width / 2f + p.x * UnityEngine.Screen.height / 10f, UnityEngine.Screen.height / 2f + p.y * UnityEngine.Screen.height / 10f);
        }

        static void Press(Vector2 at, GameObject ui)
        {
            // A held pointer is released first, so a press never lands while another is down.
            if (Input.HostPointerHeld) Release();
            Input.HostPointerDown(at, ui);
            Engine.Step();
        }

        static void Move(Vector2 to, GameObject over)
        {
            Vector2 from = Input.mousePosition;
            for (int i = 1; i <= MoveFrames; i++)
            {
                // The pointer moves in a straight line from its current position. From (0, 0) to
                // (100, 50) it passes (20, 10), (40, 20) and so on. Only the last step names the
                // hovered object.
                Input.HostPointerMove(from + (to - from) * (i / (float)MoveFrames), i == MoveFrames ? over : null);
                Engine.Step();
            }
        }

        static void Release()
        {
            Input.HostPointerUp();
            Engine.Step();
        }

        static void Describe(GameObject go, int depth, StringBuilder text)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!go.activeInHierarchy) return;
            // Each depth level adds two spaces of indent, and each object gets one line with its
            // component notes.
            text.Append(' ', depth * 2).Append(go.name);
            foreach (var c in go.GetComponents<Component>())
                switch (c)
                {
                    case Text t: text.Append($"  text=\"{t.text}\""); break;
                    // overrideSprite wins over sprite. Alpha is printed only below 0.999.
                    case Image i when i.enabled: text.Append($"  image={(i.overrideSprite ?? i.sprite)?.name ?? "none"}{Alpha(i.color)}"); break;
                    case SpriteRenderer s: text.Append($"  sprite={s.sprite?.name ?? "none"} color={Hex(s.color)}"); break;
                    // A button is noted only when it is off.
                    case Button b when !b.interactable || !b.enabled: text.Append("  (button off)"); break;
                    case Animator an: text.Append($"  anim={an.Describe()}"); break;
                    case ScrollRect sr: text.Append($"  scroll={sr.verticalNormalizedPosition:F2}"); break;
                    case AudioSource au when au.isPlaying: text.Append("  playing"); break;
                    case ParticleSystem p when p.isPlaying: text.Append("  particles"); break;
                }
            text.AppendLine();
            foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, text);
        }

        static string Alpha(Color c) => c.a < 0.999f ? $" alpha={c.a:F2}" : "";
        /// <summary>
        /// Channels are truncated, not rounded, so r = 0.5 prints as 7F.
        /// </summary>
        static string Hex(Color c) => $"#{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";
    }
}
