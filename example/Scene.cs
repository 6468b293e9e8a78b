// The host's scene, level 0: what Unity's editor would hold, built in code. The track's section
// prefabs, the trains, the game's managers, the cameras, and the menus with their buttons.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using States = GameStateManager.GameStates;

public static class Scene
{
    /// <summary>
    /// Button objects by name, used by Click. A second button with the same name would replace the
    /// first here.
    /// </summary>
    static Dictionary<string, GameObject> buttons;
    /// <summary>
    /// The actions that a click on each button object runs.
    /// </summary>
    static Dictionary<GameObject, Action> clicks;

    /// <summary>
    /// The builder for level 0. Application.LoadLevel runs it on every load, so the lookup tables
    /// are made anew each time. Every section it makes is 10 long in z, with lanes at x -2 and 2.
    /// </summary>
    public static void Build()
    {
        buttons = new Dictionary<string, GameObject>();
        clicks = new Dictionary<GameObject, Action>();
        TrackGenerator generator = new GameObject("Track").AddComponent<TrackGenerator>();
        // Four section templates: a plain one, one with a switch in each lane, and two with a
        // hazard in lane 0 or lane 1. Prefab leaves them inactive, so FindObjectsOfType and the
        // frame loop pass them over.
        generator.sectionPrefabs.Add(Prefab(Section("Straight", false, -1)));
        generator.sectionPrefabs.Add(Prefab(Section("Switches", true, -1)));
        generator.sectionPrefabs.Add(Prefab(Section("Hazard0", false, 0)));
        generator.sectionPrefabs.Add(Prefab(Section("Hazard1", false, 1)));
        // The start section stays active in the scene. startTrans marks its far end at z 10, and
        // sectionOffset is set to that same 10.
        generator.startSection = Section("Start", false, -1).GetComponent<TrackSection>();
        generator.startTrans = Child("End", generator.startSection.transform, new Vector3(0f, 0f, 10f)).transform;
        generator.sectionOffset = 10f;

        // One explosion template and one fire template, handed to every cart.
        ParticleSystem explosion = Prefab(new GameObject("Explosion")).AddComponent<ParticleSystem>();
        GameObject fire = Prefab(new GameObject("Fire"));
        fire.AddComponent<FireRotate>();
        GameObject game = new GameObject("Game");
        GameManager gameManager = game.AddComponent<GameManager>();
        PlayerController players = game.AddComponent<PlayerController>();
        players.speedUpRate = 0.2f;
        // Two trains, one per lane, each starting on the start section's input for its lane.
        for (int lane = 0; lane < 2; lane++)
            players.trains.Add(Train(generator.startSection.inputConnections[lane], explosion, fire));
        LevelResetter resetter = game.AddComponent<LevelResetter>();
        ScoreManager score = game.AddComponent<ScoreManager>();
        CrazyTrain crazyTrain = game.AddComponent<CrazyTrain>();
        crazyTrain.audioSrc = game.AddComponent<AudioSource>();
        crazyTrain.audioSrc.clip = new AudioClip { name = "Theme" };
        // The theme starts playing at once, and Status reports the clip set on this source. The
        // Crazy Train clip is held in song.
        crazyTrain.audioSrc.Play();
        crazyTrain.song = new AudioClip { name = "Crazy Train" };

        // The main camera starts disabled, so on the start screen only Menu Camera is enabled. The
        // in-game, paused and game-over menus are given this camera; the start and credits menus
        // get Menu Camera.
        GameObject mainObject = Child("Main Camera", null, new Vector3(0f, 10f, -3f));
        // With this tag, the camera becomes Camera.main once it is enabled.
        mainObject.tag = "MainCamera";
        Camera mainCamera = mainObject.AddComponent<Camera>();
        mainCamera.enabled = false;
        mainObject.AddComponent<AudioSource>();
        TrainFollowCamera follow = mainObject.AddComponent<TrainFollowCamera>();
        follow.stiffness = 20f;
        follow.damping = 8f;
        mainObject.AddComponent<BlurEffect>().enabled = false;
        // Child takes world positions, so this trigger box sits at world (0, 0, -13), which is 10
        // below and 10 behind the camera. As the camera's child, it keeps that offset when the
        // camera moves.
        Box(Child("Track Destroyer", mainObject.transform, new Vector3(0f, 0f, -13f)), new Vector3(8f, 0.5f, 2f)).gameObject.AddComponent<TrackDestroyer>();
        Camera menuCamera = new GameObject("Menu Camera").AddComponent<Camera>();

        GameStateManager gsm = new GameObject("UI").AddComponent<GameStateManager>();
        CanvasGroup transition = new GameObject("Train Transition").AddComponent<CanvasGroup>();
        // The transition overlay starts hidden. Its sequence fades it in to 1 and back out to 0,
        // taking 0.5 s each way.
        transition.alpha = 0f;
        gsm.trainTweenSequence = transition.gameObject.AddComponent<TweenSequence>();
        gsm.trainTweenSequence.tweenSequence = new Tween[] { Tween(transition, 1f), Tween(transition, 0f) };
        MenuElement start = Menu(States.StartScreen, menuCamera);
        MenuElement credits = Menu(States.Credits, menuCamera);
        MenuElement inGame = Menu(States.InGame, mainCamera);
        MenuElement paused = Menu(States.Paused, mainCamera);
        MenuElement gameOver = Menu(States.GameOver, mainCamera);
        // This order is the order in which Status lists visible menus.
        gsm.Menus = new MenuElement[] { start, credits, inGame, paused, gameOver };
        score.scoreText = Child("Score", inGame.transform, Vector3.zero).AddComponent<Text>();
        score.pointsPerSecondText = Child("Points Per Second", inGame.transform, Vector3.zero).AddComponent<Text>();
        score.GameOverScore = Child("Final Score", gameOver.transform, Vector3.zero).AddComponent<Text>();

        // play changes the state with the train transition and then calls StartGame. credits and
        // back only change the state.
        Element("play", start, States.InGame, true, null, gameManager.StartGame);
        Element("credits", start, States.Credits, true, null, null);
        // music calls ChangeMusicState; its X image child is what Status reports as X.
        MusicButton music = Button("music", start, gsm.ChangeMusicState).AddComponent<MusicButton>();
        music.GiantXImage = Child("X", music.transform, Vector3.zero).AddComponent<Image>();
        gsm.ExitButton = Button("exit", start, gsm.ExitGame);
        Element("back", credits, States.StartScreen, true, null, null);
        // pause and resume call PauseState before the state change and skip the train transition.
        Element("pause", inGame, States.Paused, false, delegate { gsm.PauseState(true); }, null);
        Element("resume", paused, States.InGame, false, delegate { gsm.PauseState(false); }, null);
        // menu and retry are plain buttons: the state manager's call runs first, then the level
        // reset.
        Button("menu", paused, delegate { gsm.ReturnToMenu(); resetter.ResetLevel(); });
        Button("retry", gameOver, delegate { gsm.Retry(); resetter.ResetLevel(); });
    }

    /// <summary>
    /// Presses a button by name, as the player would. The press is refused when the name is
    /// unknown, when the menu the button sits under is not interactable, or when the button itself
    /// is inactive. Only the button's own active flag is checked, not its menu's.
    /// </summary>
    public static string Click(string name)
    {
        GameObject button;
        if (!buttons.TryGetValue(name, out button) || !button.transform.parent.GetComponent<CanvasGroup>().interactable || !button.activeSelf)
            return "button " + name + " does not answer now";
        clicks[button]();
        return "";
    }

    /// <summary>
    /// Makes a named object under parent, or at the root when parent is null. position is in world
    /// space and is applied after parenting.
    /// </summary>
    static GameObject Child(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Deactivates a template and returns the same object.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Adds a trigger box of the given size. In Host.Touch, any two overlapping boxes with a
    /// trigger among them send OnTriggerEnter to both objects.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// Builds one two-lane section. Without switches, each lane is a single 10-long piece that
    /// serves as both entry and exit. With switches, each lane has a 5-long first piece at z 0 that
    /// carries the TrackSwitch. Its two exits lead straight on to its own lane's end piece or
    /// across to the other lane's, and the end pieces run from z 5 to 10.
    /// </summary>
    static GameObject Section(string name, bool switches, int hazardLane)
    {
        TrackSection section = new GameObject(name).AddComponent<TrackSection>();
        float length = switches ? 5f : 10f;
        TrackPiece[] ends = new TrackPiece[2];
        for (int lane = 0; lane < 2; lane++)
        {
            ends[lane] = Piece(section, lane, 10f - length, length);
            // Each end piece has one straight exit whose next connection is left null here; the
            // section's outputConnections lists these exits in lane order.
            ends[lane].outConnections = new OutputConnection[] { Output(ends[lane], lane, TurnOption.Straight, null) };
            section.outputConnections.Add(ends[lane].outConnections[0]);
        }
        for (int lane = 0; lane < 2; lane++)
        {
            // The section's entry for each lane is that lane's first piece: the switch piece, or
            // else the single end piece.
            TrackPiece first = switches ? Piece(section, lane, 0f, 5f) : ends[lane];
            section.inputConnections.Add(first.GetComponent<InputConnection>());
            if (switches)
            {
                first.outConnections = new OutputConnection[] { Output(first, lane, TurnOption.Straight, ends[lane].GetComponent<InputConnection>()),
                    Output(first, 1 - lane, lane == 0 ? TurnOption.Right : TurnOption.Left, ends[1 - lane].GetComponent<InputConnection>()) };
                first.gameObject.AddComponent<TrackSwitch>().trackPiece = first;
                Child("pCylinder2", first.transform, first.transform.position + Vector3.up);
            }
            if (lane == hazardLane)
            {
                // The hazard is a 1-unit trigger cube tagged Hazard, placed 1 up and 5 ahead of
                // the start of the lane's first piece, which is z 5 in a plain section.
                GameObject hazard = Box(Child("Hazard", section.transform, first.transform.position + new Vector3(0f, 1f, 5f)), new Vector3(1f, 1f, 1f)).gameObject;
                hazard.tag = "Hazard";
                hazard.AddComponent<Hazard>();
            }
        }
        return section.gameObject;
    }

    static TrackPiece Piece(TrackSection section, int lane, float z, float length)
    {
        // Lane 0 lies at x -2 and lane 1 at x 2. The piece's InputConnection sits on the piece's
        // own object and points back at it.
        TrackPiece piece = Child("Piece", section.transform, new Vector3(lane * 4f - 2f, 0f, z)).AddComponent<TrackPiece>();
        piece.trackLength = length;
        piece.gameObject.AddComponent<InputConnection>().trackPiece = piece;
        return piece;
    }

    /// <summary>
    /// Makes an exit from piece that ends in the given lane at the piece's far end, with a turn
    /// pivot at the midpoint facing along the way. For lane 0's switch piece at (-2, 0, 0) with
    /// length 5, crossing to lane 1, the end is (2, 0, 5) and the pivot is (0, 0, 2.5).
    /// </summary>
    static OutputConnection Output(TrackPiece piece, int lane, TurnOption turnOption, InputConnection next)
    {
        Vector3 start = piece.transform.position;
        Vector3 end = new Vector3(lane * 4f - 2f, 0f, start.z + piece.trackLength);
        OutputConnection output = Child("Output", piece.transform, end).AddComponent<OutputConnection>();
        output.turnOption = turnOption;
        output.nextConnection = next;
        output.turnPivot = Child("Turn Pivot", output.transform, Vector3.Lerp(start, end, 0.5f)).transform;
        output.turnPivot.rotation = Quaternion.LookRotation(end - start);
        return output;
    }

    /// <summary>
    /// Builds a two-cart train on start. Its four pivots all begin on start, at fractions 0.6, 0.5,
    /// 0.4 and 0.3. Cart 0, placed 6 ahead of start, uses the first two pivots as front and back;
    /// cart 1, placed 4 ahead, uses the last two. Status reports cart 0 as the front, and Switches
    /// takes cart 1 as the rear.
    /// </summary>
    static TrainController Train(InputConnection start, ParticleSystem explosion, GameObject fire)
    {
        TrainController train = new GameObject("Train").AddComponent<TrainController>();
        train.baseSpeed = 5f;
        train.explodeSound = new AudioClip();
        TrainPivotPoint[] pivots = new TrainPivotPoint[4];
        for (int i = 0; i < 4; i++)
        {
            pivots[i] = Child("Pivot", train.transform, Vector3.zero).AddComponent<TrainPivotPoint>();
            pivots[i].inConnection = start;
            pivots[i].percentage = 0.6f - 0.1f * i;
        }
        for (int i = 0; i < 2; i++)
        {
            TrainCart cart = Box(Child("Cart", train.transform, start.transform.position + Vector3.forward * (6f - 2f * i)), new Vector3(1f, 2f, 1.4f)).gameObject.AddComponent<TrainCart>();
            cart.gameObject.tag = "TrainCart";
            // Gravity starts off, and Status takes gravity being on as the sign of an explosion.
            cart.gameObject.AddComponent<Rigidbody>().useGravity = false;
            cart.explosion = explosion;
            cart.fire = fire;
            cart.frontPivot = pivots[2 * i];
            cart.backPivot = pivots[2 * i + 1];
            train.carts.Add(cart);
        }
        return train;
    }

    static Tween Tween(CanvasGroup group, float alpha)
    {
        Tween tween = group.gameObject.AddComponent<Tween>();
        tween.canvasGroup = group;
        tween.alpha = alpha;
        // Each fade lasts 0.5 s.
        tween.duration = 0.5f;
        return tween;
    }

    /// <summary>
    /// Makes a menu for state that is visible only if it is the start screen. It gets one sequence
    /// that fades it in to 1 and another that fades it out to 0.
    /// </summary>
    static MenuElement Menu(States state, Camera camera)
    {
        CanvasGroup group = new GameObject(state.ToString()).AddComponent<CanvasGroup>();
        group.alpha = state == States.StartScreen ? 1f : 0f;
        MenuElement menu = group.gameObject.AddComponent<MenuElement>();
        menu.myMenuState = state;
        menu.myMenuCamera = camera;
        menu.myTweenInSequence = group.gameObject.AddComponent<TweenSequence>();
        menu.myTweenInSequence.tweenSequence = new Tween[] { Tween(group, 1f) };
        menu.myTweenOutSequence = group.gameObject.AddComponent<TweenSequence>();
        menu.myTweenOutSequence.tweenSequence = new Tween[] { Tween(group, 0f) };
        return menu;
    }

    /// <summary>
    /// Registers a button object under the menu; onClick is what Click runs for it.
    /// </summary>
    static GameObject Button(string name, MenuElement menu, Action onClick)
    {
        buttons[name] = Child(name, menu.transform, Vector3.zero);
        clicks[buttons[name]] = onClick;
        return buttons[name];
    }

    /// <summary>
    /// A button that changes the game state. A click runs before, then UpdateGameState, then after;
    /// a null before or after drops out of the combined delegate.
    /// </summary>
    static void Element(string name, MenuElement menu, States state, bool useTrainTransition, Action before, Action after)
    {
        ButtonElement element = Button(name, menu, null).AddComponent<ButtonElement>();
        element.buttonState = state;
        element.useTrainTransition = useTrainTransition;
        clicks[element.gameObject] = before + (Action)element.UpdateGameState + after;
    }
}
