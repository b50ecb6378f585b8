/*
 * Checks props whose methods are called directly, the way a button or animation event would call
 * them, then inspects the objects they change. MagnetExplode is checked for a single explosion and
 * timed destruction, MenuHider for skipping null entries, RobotTeleporter for its start state, its
 * logged error about an unset pointPiano and its move and toggle methods, and DropdownSample for
 * its output text. DropdownSample's non-public fields are filled by reflection.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Props that buttons and animation events drive: MagnetExplode, MenuHider, RobotTeleporter and DropdownSample.</summary>
public class PropsTests : SceneTest
{
    [Fact]
    public void MagnetExplodesOnce_HidingItsVisual_AndIsDestroyedAfterTheDelay()
    {
        MagnetExplode magnet = null;
        Load(() =>
        {
            magnet = new GameObject("Magnet").AddComponent<MagnetExplode>();
            magnet.magnetVisual = new GameObject("Visual");
            magnet.explosionParticles = magnet.gameObject.AddComponent<ParticleSystem>();
        });

        magnet.Explode();
        Assert.False(magnet.magnetVisual.activeSelf);
        Assert.True(magnet.explosionParticles.isPlaying);
        // The particles are stopped before a second Explode. They stay stopped, showing the repeat
        // call does nothing.
        magnet.explosionParticles.Stop();
        magnet.Explode();
        Assert.False(magnet.explosionParticles.isPlaying);
        // 89 frames is about 1.48 s and 91 about 1.52 s, so destruction falls between them. The ==
        // null check uses Unity's equality, which is true for a destroyed object.
        Run(89);
        Assert.True(magnet != null);
        Run(2);
        Assert.True(magnet == null);
    }

    [Fact]
    public void MenuHiderHidesEachListedObject_SkippingEmptyEntries()
    {
        var title = new GameObject("Title");
        var buttons = new GameObject("Buttons");
        MenuHider hider = new GameObject("Menu").AddComponent<MenuHider>();
        // The null sits between the two objects, so HideMenu must step past it to reach the
        // buttons.
        hider.menuObjects = new[] { title, null, buttons };

        hider.HideMenu();
        Assert.False(title.activeSelf || buttons.activeSelf);
    }

    [Fact]
    public void TeleporterStartsAsleep_AndItsEventsMoveAndToggle_AnUnassignedPointIsReported()
    {
        RobotTeleporter robot = null;
        // Console output is captured across Load and the first frame. pointPiano is never set in
        // this build, which produces the expected error line.
        string log = Logged(() => Load(() =>
        {
            robot = new GameObject("Robot").AddComponent<RobotTeleporter>();
            robot.pointTV = new GameObject("TV").transform;
            robot.pointTV.position = new Vector3(4f, 0f, 2f);
            robot.pointTV.rotation = Quaternion.Euler(0f, 180f, 0f);
            robot.pointPuzzle = new GameObject("Puzzle").transform;
            robot.droneAnimator = new GameObject("Drone").AddComponent<Animator>();
            robot.sleepParticles = new GameObject("Zzz").AddComponent<ParticleSystem>();
            robot.pianoParticles = new GameObject("Notes").AddComponent<ParticleSystem>();
            robot.pianoParticles.Play();
            robot.controllerObject = new GameObject("Controller");
            robot.puzzleObject = new GameObject("PuzzleBox");
        }));
        log += Logged(() => Run());
        Assert.Contains("Error: pointPiano is NOT assigned!", log);
        Assert.True(robot.sleepParticles.isPlaying);
        // Play was called during the build, but after the first frame the piano particles are
        // stopped and the sleep particles are playing.
        Assert.False(robot.pianoParticles.isPlaying);
        Assert.False(robot.controllerObject.activeSelf || robot.puzzleObject.activeSelf);

        robot.GoToTV();
        // GoToTV copies both position and rotation from pointTV.
        Assert.Equal(robot.pointTV.position, robot.transform.position);
        Assert.Equal(robot.pointTV.rotation, robot.transform.rotation);
        robot.GoToPiano();
        // With no pointPiano, GoToPiano leaves the robot at the TV point.
        Assert.Equal(robot.pointTV.position, robot.transform.position);
        robot.TriggerDroneInterrupt();
        Assert.True(robot.droneAnimator.GetBool("Interrupt"));
        robot.ShowController();
        robot.ShowPuzzle();
        robot.SleepParticlesOFF();
        robot.PianoParticlesON();
        Assert.True(robot.controllerObject.activeSelf && robot.puzzleObject.activeSelf);
        Assert.True(robot.pianoParticles.isPlaying && !robot.sleepParticles.isPlaying);
        robot.HideController();
        robot.HidePuzzle();
        robot.SleepParticlesON();
        robot.PianoParticlesOFF();
        Assert.False(robot.controllerObject.activeSelf || robot.puzzleObject.activeSelf);
        Assert.True(robot.sleepParticles.isPlaying && !robot.pianoParticles.isPlaying);
    }

    [Fact]
    public void DropdownSampleWritesBothSelections_OrAnErrorWithoutOne()
    {
        DropdownSample sample = new GameObject("Sample").AddComponent<DropdownSample>();
        TextMeshProUGUI text = sample.gameObject.AddComponent<TextMeshProUGUI>();
        TMP_Dropdown plain = new GameObject("Plain").AddComponent<TMP_Dropdown>();
        TMP_Dropdown placeholder = new GameObject("Placeholder").AddComponent<TMP_Dropdown>();
        // Fields are looked up by name. A misspelled name makes GetField return null and SetValue
        // throw, failing the test.
        foreach (var (field, value) in new (string, object)[] { ("text", text), ("dropdownWithoutPlaceholder", plain), ("dropdownWithPlaceholder", placeholder) })
            typeof(DropdownSample).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sample, value);

        plain.value = 2;
        placeholder.value = 0;
        sample.OnButtonClick();
        // The text lists the plain dropdown's value first and the placeholder dropdown's value
        // second.
        Assert.Equal("Selected values:\n2 - 0", text.text);
        // A value of -1 on the placeholder dropdown counts as no selection and produces the error
        // text.
        placeholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
