// The host: does Unity's part for the game. It loads the scene (Scene.Build as level 0), runs the
// frames, and passes on the player's keys, clicks and button presses, typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
    /// <summary>
    /// Length of one simulated frame in seconds. wait S runs Math.Round(S / StepSeconds) frames, so
    /// wait 1 runs 50 frames and wait 0.5 runs 25.
    /// </summary>
    public const float StepSeconds = 0.02f;
    const string Commands = "commands: wait S | key NAME down|up | click N | button NAME";
    /// <summary>
    /// Seconds simulated since the last Load, shown by Status. Step adds StepSeconds each frame
    /// whatever Time.timeScale is, so the clock keeps counting while the time scale is 0.
    /// </summary>
    static float time;

    public static void Main(string[] args)
    {
        // Parsing of the seed and all formatting in Status use '.' for decimals on any machine
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The optional first argument is the random seed, 0 by default. The scene has to be loaded
        // before the first Status, which reads its managers.
        Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine(Commands);
        string line = "";
        while (Host.running && line != null)
        {
            // On the first pass the line is empty and only the status prints. When a command's
            // result is empty, TrimStart removes the lone newline, so each answer is the result,
            // if any, followed by the status.
            Console.WriteLine((line == "" ? "" : Execute(line) + "\n").TrimStart() + Status());
            // ReadLine gives null at the end of input, which ends the loop, as does
            // Application.Quit clearing Host.running.
            line = Console.ReadLine();
        }
    }

    /// <summary>
    /// Resets the clock and reseeds Random, so the same seed gives the same random draws.
    /// Scene.Build is then loaded as level 0, and LoadLevel first destroys whatever scene was there
    /// and drops its coroutines.
    /// </summary>
    public static void Load(int seed)
    {
        time = 0f;
        Random.seed = seed;
        Host.levels = new List<Action> { Scene.Build };
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Runs one command and returns the text to show, empty on success. key holds or releases a
    /// KeyCode by its enum name; a key newly held reads as pressed by GetKeyDown in the next
    /// stepped frame only. click and button act as the player's mouse on a track switch or a menu
    /// button, and any other input returns the command list.
    /// </summary>
    public static string Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words do no harm.
        string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        KeyCode key;
        int number;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // The frame count is checked before every frame, and the loop stops early once a frame
            // has quit the game. A negative or very small S runs no frames.
            for (int i = 0; i < Math.Round(seconds / StepSeconds) && Host.running; i++)
                Step();
        }
        else if (words.Length == 3 && words[0] == "key" && Enum.TryParse(words[1], out key) && (words[2] == "down" || words[2] == "up"))
            Host.SetKey(key, words[2] == "down");
        else if (words.Length == 2 && words[0] == "click" && int.TryParse(words[1], out number))
        {
            // Switches are numbered from 1 in the order Switches returns them, which are the same
            // numbers Status prints.
            List<TrackSwitch> switches = Switches();
            if (number < 1 || number > switches.Count)
                return "no switch " + number;
            // Sends OnMouseDown to each script on the switch's object, as a mouse click on it
            // would.
            switches[number - 1].gameObject.SendMessage("OnMouseDown");
        }
        else if (words.Length == 2 && words[0] == "button")
        {
            // One frame is stepped before the button acts, and Scene.Click's refusal text, if any,
            // is returned.
            Step();
            return Scene.Click(words[1]);
        }
        else
            return Commands;
        return "";
    }

    static void Step()
    {
        Host.Step(StepSeconds);
        time += StepSeconds;
    }

    /// <summary>
    /// Returns the first active component of type T in the scene, or null when there is none.
    /// </summary>
    public static T Find<T>() where T : Component
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    /// <summary>
    /// Lists the switches whose piece is not yet behind the trains. rear is the lowest z among the
    /// trains' second carts, and a switch is kept while its piece's end (z plus trackLength) lies
    /// beyond rear. With a rear cart at z 12, a switch at z 10 with length 5 (end 15) is listed,
    /// while one at z 0 (end 5) is not. With no trains, rear stays float.MaxValue and the list is
    /// empty.
    /// </summary>
    public static List<TrackSwitch> Switches()
    {
        float rear = float.MaxValue;
        foreach (TrainController train in Find<PlayerController>().trains)
            rear = Math.Min(rear, train.carts[1].transform.position.z);
        List<TrackSwitch> switches = new List<TrackSwitch>();
        foreach (TrackSwitch trackSwitch in Object.FindObjectsOfType(typeof(TrackSwitch)))
        {
            if (trackSwitch.transform.position.z + trackSwitch.trackPiece.trackLength > rear)
                switches.Add(trackSwitch);
        }
        return switches;
    }

    static string Status()
    {
        // A menu is listed while its CanvasGroup alpha is above 0, so a menu that is fading in or
        // out also shows. Only enabled cameras are listed.
        GameStateManager gsm = GameStateManager.Instance;
        ScoreManager score = ScoreManager.Instance;
        string text = string.Format("time {0:0.00} | state {1} | menu", time, gsm.GameState);
        foreach (MenuElement menu in gsm.Menus)
            text += menu.GetComponent<CanvasGroup>().alpha > 0f ? " " + menu.gameObject.name : "";
        text += " | camera";
        foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
            text += camera.enabled ? " " + camera.gameObject.name : "";
        text += string.Format(" | actions locked {0}\ntime scale {1} | blur {2} | score {3} | per second {4} | final \"{5}\"",
            gsm.GetActionsLocked(), Time.timeScale, Find<BlurEffect>().enabled, score.scoreText.text, score.pointsPerSecondText.text, score.GameOverScore.text);
        List<TrainController> trains = Find<PlayerController>().trains;
        for (int i = 0; i < trains.Count; i++)
        {
            Vector3 front = trains[i].carts[0].transform.position;
            // A train counts as EXPLODED once its front cart's Rigidbody has gravity on; Scene
            // creates the carts with gravity off.
            text += string.Format("\ntrain {0}: x {1:0.00} z {2:0.00} speed {3:0.00}{4}", i, front.x, front.z,
                trains[i].CurrentSpeed, trains[i].carts[0].rigidbody.useGravity ? " EXPLODED" : "");
        }
        List<TrackSwitch> switches = Switches();
        for (int i = 0; i < switches.Count; i++)
        {
            Vector3 position = switches[i].transform.position;
            // Lane is 0 for a switch left of x 0 and 1 otherwise, which matches Scene's lanes at x
            // -2 and 2. set is the turn option of the piece's current exit.
            text += string.Format("\nswitch {0}: lane {1} z {2:0} set {3}", i + 1, position.x < 0f ? 0 : 1, position.z, switches[i].trackPiece.CurrentOutConnection.turnOption);
        }
        // sections counts only active TrackSection objects, so the inactive section templates are
        // left out.
        return text + string.Format("\nsections {0} | music volume {1} | X {2} | clip {3}", Object.FindObjectsOfType(typeof(TrackSection)).Length,
            AudioListener.volume, Find<MusicButton>().GiantXImage.enabled, Find<CrazyTrain>().audioSrc.clip.name);
    }
}
