// The example: the host's part on the engine stand-in. It loads the menu scene, runs frames at
// Application.targetFrameRate, plays the commands read from standard input and prints what the
// screen shows after each. The end of input quits the game, as a player closing it does.
using System;
using System.Globalization;
using System.Linq;
using Altevel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command injects its input, then steps frames so the game can react before Screen reads the
/// objects back; nothing else advances game time.
/// </summary>
public static class Program
{
    /// <summary>
    /// With exactly the arguments "--seed N", the random sequence is fixed, so the same commands
    /// replay the same obstacles. Reset and Setup must run before LoadLevel, because the menu scene
    /// exists only once Setup has registered its builder.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--seed")
            UnityEngine.Random.InitState(int.Parse(args[1], CultureInfo.InvariantCulture));
        Engine.Reset();
        Scenes.Setup();
        Application.LoadLevel(SceneManager.MENU_SCENE_ID);
        // One frame lets the new scene's objects start before the first screen is printed.
        Frames(1);
        Console.WriteLine(Screen());

        string line;
        // Stops on end of input or once the game has quit itself; blank lines are skipped without
        // an echo.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Play(line.Trim()));
        }
        // Quits only if the game has not already quit, for example through the confirm window's
        // Yes button.
        if (!Engine.HasQuit)
            Application.Quit();
    }

    /// <summary>
    /// Plays one command and answers what the screen shows then.
    /// </summary>
    public static string Play(string command)
    {
        // At most three words, so the text of "type NameInput Ann Lee" stays whole as "Ann Lee";
        // repeated spaces yield no empty words.
        string[] words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // The key is the first two words only, so "swipe up now" still swipes up, and "key tab"
        // falls to default and gets the help line.
        switch (words[0] + (words.Length > 1 ? " " + words[1] : string.Empty))
        {
            case "swipe up": Swipe(0, 1); break;
            case "swipe down": Swipe(0, -1); break;
            case "swipe left": Swipe(-1, 0); break;
            case "swipe right": Swipe(1, 0); break;
            case "key space": Key(KeyCode.Space); break;
            case "key escape": Key(KeyCode.Escape); break;
            default:
                if (words[0] == "wait" && words.Length == 2)
                {
                    // Seconds become frames at the frame rate: "wait 1.5" at 30 fps steps 45
                    // frames, and a negative wait steps none.
                    Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * Rate()));
                }
                else if (words[0] == "click" && words.Length == 2)
                {
                    // Matches by object name on any Selectable, so buttons and toggles alike; with
                    // duplicate names the first one found wins.
                    var target = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => s.name == words[1]);
                    if (target == null)
                        return "no " + words[1] + " on the screen";
                    Engine.Click(target);
                    Frames(1);
                }
                else if (words[0] == "type" && words.Length >= 2)
                {
                    var field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(s => s.name == words[1]);
                    if (field == null)
                        return "no " + words[1] + " on the screen";
                    field.text = words.Length == 3 ? words[2] : string.Empty;
                    // onEndEdit is raised by hand with the new text, and the name field's listener
                    // in Scenes stores the name from it.
                    field.onEndEdit.Invoke(field.text);
                    Frames(1);
                }
                else
                {
                    // An unknown command steps no frames and prints no screen.
                    return "commands: wait SECONDS, swipe up|down|left|right, key space|escape, click NAME, type NAME [TEXT]";
                }
                break;
        }
        return Screen();
    }

    /// <summary>
    /// The scene; its active texts, toggles, input fields and filled images; on the play scene
    /// the player, the obstacles and bonuses, and the game-over panel.
    /// </summary>
    public static string Screen()
    {
        if (Engine.HasQuit)
            return "the game has quit";
        var lines = new System.Collections.Generic.List<string> { "scene " + Application.loadedLevelName };
        // Widgets come in a fixed order: texts, toggles, input fields, then filled images only, so
        // button backgrounds are left out. A fill of 0.5 prints as 0.50.
        var widgets = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.name + "=" + t.text)
            .Concat(UnityEngine.Object.FindObjectsOfType<Toggle>().Select(t => t.name + "=" + (t.isOn ? "on" : "off")))
            .Concat(UnityEngine.Object.FindObjectsOfType<InputField>().Select(f => f.name + "=\"" + f.text + "\""))
            .Concat(UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.type == Image.Type.Filled).Select(i => i.name + "=" + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)));
        lines.Add("  " + string.Join("  ", widgets));
        // The player, road and game-over objects are looked up only on the play scene, where
        // BuildPlayScene creates them.
        if (SceneManager.IsPlayScene)
        {
            var player = UnityEngine.Object.FindObjectOfType<PlayerComponent>();
            lines.Add(string.Format(CultureInfo.InvariantCulture, "  lane {0}  distance {1:0.0}  speed {2:0.00}  rockets {3}{4}",
                player.Line, player.TravelDistance, EnvironmentManager.Instance.Speed, player.RocketsCount, player.IsDestroyed ? "  CRASHED" : string.Empty));
            foreach (var obstacle in UnityEngine.Object.FindObjectsOfType<ObstacleComponent>())
            {
                // Cars are told from barriers by type, and only cars can report a crash.
                var car = obstacle as ObstacleDynamicComponent;
                lines.Add(string.Format(CultureInfo.InvariantCulture, "  {0} lane {1} x {2:0.0}{3}", car != null ? "car" : "barrier",
                    obstacle.Line, obstacle.transform.position.x, car != null && car.IsDestroyed ? " crashed" : string.Empty));
            }
            foreach (var bonus in UnityEngine.Object.FindObjectsOfType<RocketBonus>())
            {
                // Bonuses carry no lane here, so one is derived from the y position.
                lines.Add(string.Format(CultureInfo.InvariantCulture, "  rocket bonus lane {0} x {1:0.0}", Lane(bonus.transform.position.y), bonus.transform.position.x));
            }
            var panel = UnityEngine.Object.FindObjectOfType<GUI_GameOver>().GameOverObject;
            lines.Add("  game-over panel " + (panel.activeSelf ? "up" : "down") + (PlayManager.Instance.IsPaused ? "  paused" : string.Empty));
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Each step advances 1/Rate seconds and stops early once the game quits.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.HasQuit; i++)
            Engine.Step(1f / Rate());
    }

    private static int Rate()
    {
        // A target rate of zero or below, as when none is set, falls back to 30.
        return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
    }

    /// <summary>
    /// Nearest lane by y. On a tie the lower lane is kept, because the comparison is strict.
    /// </summary>
    private static int Lane(float y)
    {
        var road = RoadManager.Instance;
        int best = road.Lines.Min;
        for (int line = road.Lines.Min; line <= road.Lines.Max; line++)
        {
            if (Math.Abs(road.GetLineY(line) - y) < Math.Abs(road.GetLineY(best) - y))
                best = line;
        }
        return best;
    }

    /// <summary>
    /// A finger down, then up a third of the screen away, then a frame for the game to act.
    /// </summary>
    private static void Swipe(int dx, int dy)
    {
        // Starts at the screen centre and moves a third of the height. On 800x480, a right swipe
        // runs from (400,240) to (560,240).
        var start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        float length = UnityEngine.Screen.height / 3f;
        Input.SetTouch(TouchPhase.Began, start);
        // The Began phase needs its own frame before Ended, so the game sees both; two further
        // frames follow for the move.
        Frames(1);
        Input.SetTouch(TouchPhase.Ended, start + new Vector2(dx * length, dy * length));
        Frames(2);
    }

    private static void Key(KeyCode key)
    {
        // The key is held for exactly one frame, then released with one more frame.
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }
}
