/*
 * Tests that drive the whole game through Program's text commands, where Execute returns an empty
 * string when a command is accepted and a non-empty one when it is refused. xUnit builds a new
 * GameTests for every test, so the constructor resets the static Time, Host and key state and then
 * reloads scene 1 before each test. Because that state is static and shared, the assembly
 * attribute runs the tests one after another. The helpers locate components, step simulated time
 * and read train positions, and Narrow strips the track generator down to a single section prefab
 * so each test gets predictable track.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using States = GameStateManager.GameStates;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Time.timeScale = 1f;
        Host.running = true;
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            Host.SetKey(key, false);
        Program.Load(1);
    }

    static T Find<T>() where T : Component
    {
        return Program.Find<T>();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal("", Program.Execute(command));
    }

    /// <summary>
    /// Polls between steps of "wait 0.02", giving up after 300 of them (6 in all), then asserts, so
    /// a condition that is never met fails the test rather than hanging it.
    /// </summary>
    static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++)
            Run("wait 0.02");
        Assert.True(condition());
    }

    /// <summary>
    /// Keeps only the prefabs with this exact name; a name that matches none leaves the list empty.
    /// </summary>
    static void Narrow(string prefab)
    {
        Find<TrackGenerator>().sectionPrefabs.RemoveAll(delegate (GameObject go) { return go.name != prefab; });
    }

    static TrainController Train(int index)
    {
        return Find<PlayerController>().trains[index];
    }

    static Vector3 Front(int train)
    {
        return Train(train).carts[0].transform.position;
    }

    static bool Exploded(int train)
    {
        return Train(train).carts[0].gameObject.GetComponentsInChildren<FireRotate>().Length > 0;
    }

    static float Alpha(States state)
    {
        return GameStateManager.Instance.GetMenu(state).GetComponent<CanvasGroup>().alpha;
    }

    [Fact]
    public void MenusTransitionLocksActionsThenSwapsCameras()
    {
        Run("button credits");
        // A second button press during the credits transition is expected to be refused, and the
        // lock is expected to clear within 0.6.
        Assert.NotEqual("", Program.Execute("button back"));
        Run("wait 0.6");
        Assert.False(GameStateManager.Instance.GetActionsLocked());
        Assert.Equal(0f, Alpha(States.StartScreen));
        GameStateManager.Instance.GetMenu(States.Credits).myTweenOutSequence = null;
        Run("button back", "wait 1.1");
        Assert.Equal(1f, Alpha(States.StartScreen));
        Run("button play", "wait 0.6");
        // Camera.main is expected to be null partway through the play transition and set again 0.5
        // later.
        Assert.Null(Camera.main);
        Run("wait 0.5");
        Assert.NotNull(Camera.main);
    }

    [Fact]
    public void PlaySetsOffTheTrainsASecondLaterTheOneBehindSpeedsUpMore()
    {
        Narrow("Straight");
        Run("button play", "wait 0.9");
        // The front cart begins at z 6, as the reload checks at the end of later tests show, so
        // being under 6.2 after 0.9 means the trains have barely moved.
        Assert.True(Front(0).z < 6.2f);
        Run("wait 1");
        // After 2 is added to train 1's speed, train 0's speed lead over train 1 is expected to
        // grow over the following second.
        Train(1).CurrentSpeed += 2f;
        Run("wait 1");
        float behind = Train(0).CurrentSpeed - Train(1).CurrentSpeed;
        Run("wait 1");
        Assert.True(Train(0).CurrentSpeed - Train(1).CurrentSpeed > behind);
        Assert.True(Camera.main.transform.position.z > Front(0).z - 12f);
    }

    [Fact]
    public void ClickedSwitchTurnsItsHandleAndLeadsTheTrainButNotUnderATrain()
    {
        Narrow("Switches");
        Run("wait 0.02");
        TrackSwitch first = Program.Switches()[0];
        // A click is assumed to toggle between two options, so one extra click when the switch
        // already reads Right makes the next click land on Right either way.
        if (first.trackPiece.CurrentOutConnection.turnOption == TurnOption.Right)
            Run("click 1");
        Run("click 1", "wait 0.6");
        Assert.Equal(TurnOption.Right, first.trackPiece.CurrentOutConnection.turnOption);
        // The handle's up vector must lean toward +x by more than 0.6 once the switch animation
        // has had 0.6.
        Assert.True((first.handle.transform.rotation * Vector3.up).x > 0.6f);
        Run("button play");
        Until(delegate { return Train(0).carts[0].frontPivot.CurrentTrack == first.trackPiece; });
        // This click comes while the front pivot is on the switch's piece, so the turn option must
        // stay Right.
        Run("click 1");
        Assert.Equal(TurnOption.Right, first.trackPiece.CurrentOutConnection.turnOption);
        Until(delegate { return Front(0).x > 1f; });
    }

    [Fact]
    public void TrackIsLaidAheadAndRemovedBehindTheLastCart()
    {
        Narrow("Straight");
        TrackSection start = Find<TrackGenerator>().startSection;
        Run("button play");
        // 2000 steps of 0.02 make 40 in all; on every step each pivot must still be on a live
        // track piece, which Unity's bool conversion of Object checks.
        for (int i = 0; i < 2000; i++)
        {
            Run("wait 0.02");
            foreach (TrainPivotPoint pivot in Object.FindObjectsOfType(typeof(TrainPivotPoint)))
                Assert.True(pivot.CurrentTrack);
        }
        // False here means the start section has been destroyed behind the train.
        Assert.False(start);
        Object[] sections = Object.FindObjectsOfType(typeof(TrackSection));
        Assert.Equal(8, sections.Length);
        // This relies on FindObjectsOfType listing the farthest section last.
        Assert.True(((TrackSection)sections[7]).transform.position.z > Front(0).z + 40f);
    }

    [Fact]
    public void ScoreGrowsByTheSpeed()
    {
        Narrow("Straight");
        Run("button play", "wait 2");
        ScoreManager score = ScoreManager.Instance;
        float before = score.myScore;
        Run("wait 1");
        // Speed only rises over the second, so the gain can reach the closing speed but not exceed
        // it, and may lag it by up to 0.3.
        Assert.InRange(score.myScore - before, Train(0).CurrentSpeed - 0.3f, Train(0).CurrentSpeed);
        Assert.Equal(score.GetScoreString(), score.scoreText.text);
        // A speed of 12.5 is expected to show as "12.50/s".
        Assert.Equal(string.Format("{0:0.00}/s", Train(0).CurrentSpeed), score.pointsPerSecondText.text);
    }

    [Fact]
    public void HazardExplodesATrainAndEndsTheGameThenRetryReloads()
    {
        Narrow("Hazard0");
        Run("button play");
        Until(delegate { return Exploded(0); });
        Assert.False(Exploded(1));
        Run("wait 0.02");
        // The fire on the second cart is expected to point almost straight up: its forward
        // vector's y is above 0.99.
        Assert.True((Train(0).carts[1].gameObject.GetComponentsInChildren<FireRotate>()[0].transform.rotation * Vector3.forward).y > 0.99f);
        Assert.NotNull(Find<ParticleSystem>());
        Run("wait 4.8");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.8");
        Assert.True(Find<BlurEffect>().enabled);
        Assert.Equal(1f, Alpha(States.GameOver));
        Assert.Equal("Final Score: " + ScoreManager.Instance.GetScoreString(), ScoreManager.Instance.GameOverScore.text);
        Run("button retry");
        Assert.Equal(1f, Time.timeScale);
        // Retry reloads the scene, which puts the front cart back at its starting z of 6.
        Assert.Equal(6f, Front(0).z);
    }

    [Fact]
    public void PauseStopsTheGameResumeGoesOnAndMenuReloads()
    {
        Narrow("Straight");
        Run("button play", "wait 2", "button pause", "wait 1");
        float z = Front(0).z;
        Assert.True(Find<BlurEffect>().enabled);
        Assert.Equal(1f, Alpha(States.Paused));
        Run("wait 1");
        // While paused the front cart must not move at all.
        Assert.Equal(z, Front(0).z);
        Run("button resume", "wait 1");
        Assert.False(Find<BlurEffect>().enabled);
        Assert.True(Front(0).z > z);
        Run("button pause", "wait 1", "button menu");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(6f, Front(0).z);
    }

    [Fact]
    public void MusicButtonTurnsTheMusicOffAndOnWithItsX()
    {
        Run("button music");
        Assert.True(AudioListener.volume == 0f && Find<MusicButton>().GiantXImage.enabled);
        Run("button music");
        Assert.True(AudioListener.volume == 1f && !Find<MusicButton>().GiantXImage.enabled);
    }

    [Fact]
    public void ExitQuitsADesktopPlayerAndHidesOnAWebPlayer()
    {
        // On a web player, exit is accepted once and then refused, so the second press is expected
        // to fail. The test then reloads scene 1 on a desktop platform and expects exit to stop
        // the host.
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Run("button exit");
        Assert.NotEqual("", Program.Execute("button exit"));
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.True(Host.running);
        Program.Load(1);
        Run("button exit");
        Assert.False(Host.running);
    }

    [Fact]
    public void HoldingCAndPressingTPlaysCrazyTrain()
    {
        // T on its own must leave the Theme clip playing; only T pressed while C is held switches
        // the clip to the song.
        Run("key T down", "wait 0.02", "key T up");
        Assert.Equal("Theme", Find<CrazyTrain>().audioSrc.clip.name);
        Run("key C down", "key T down", "wait 0.02");
        Assert.Equal(Find<CrazyTrain>().song, Find<CrazyTrain>().audioSrc.clip);
    }

    [Fact]
    public void TurnKeyTakesTheWholeTrainIntoTheOtherLaneEvenIfReleasedHalfwayAndTheTrainsCollide()
    {
        Narrow("Switches");
        Run("wait 0.02");
        // Every switch is set to Straight first, so only the held D key can send train 0 into the
        // other lane.
        for (int i = 1; i <= 2; i++)
        {
            if (Program.Switches()[i - 1].trackPiece.CurrentOutConnection.turnOption != TurnOption.Straight)
                Run("click " + i);
        }
        TrackPiece piece = Program.Switches()[0].trackPiece;
        TrainPivotPoint front = Train(0).carts[0].frontPivot;
        TrainPivotPoint rear = Train(0).carts[1].backPivot;
        Run("key D down", "button play");
        Until(delegate { return front.CurrentTrack == piece && front.percentage > 0.5f; });
        // D is released once the front pivot is past the middle of the switch piece; the rear
        // pivot must still follow it into the other lane, which the x > -1.9 check on every pivot
        // confirms.
        Run("key D up");
        Until(delegate { return rear.CurrentTrack == piece && rear.percentage > 0.04f; });
        foreach (TrainPivotPoint pivot in Train(0).gameObject.GetComponentsInChildren<TrainPivotPoint>())
            Assert.True(pivot.transform.position.x > -1.9f);
        // With train 0 in the other lane, both trains are expected to end up exploded.
        Until(delegate { return Exploded(0) && Exploded(1); });
    }

    [Fact]
    public void EachSectionsOutputsLeadIntoTheNextOnesInputs()
    {
        Run("wait 0.02");
        int open = 0;
        foreach (TrackSection section in Object.FindObjectsOfType(typeof(TrackSection)))
        {
            foreach (OutputConnection output in section.outputConnections)
            {
                if (output.nextConnection == null)
                    open++;
                else
                    Assert.True((output.transform.position - output.nextConnection.transform.position).magnitude < 0.01f);
            }
        }
        // Exactly two outputs are expected to be unlinked; every linked output must sit within
        // 0.01 of the input it leads into.
        Assert.Equal(2, open);
    }
}
