using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a test's scene, built as a scene file would hold it, and runs it frame by frame with a keyboard
/// connected; pads a test adds are removed after it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly Keyboard keyboard = InputSystem.AddDevice<Keyboard>();

    protected static void Load(Action build)
    {
        SceneManager.AddScene("Test", build);
        SceneManager.LoadScene("Test");
    }

    protected static void Run(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(1f / 60f);
    }

    /// <summary>Holds the button for the frames, then lets it go.</summary>
    protected static void Hold(ButtonControl button, int frames = 1)
    {
        button.SetPressed(true);
        Run(frames);
        button.SetPressed(false);
    }

    /// <summary>Loads the example's Game scene as the program does and runs past the 0.1 s pad check.</summary>
    protected static void LoadGame()
    {
        Scenes.Register();
        SceneManager.LoadScene("Game");
        Run(10);
    }

    /// <summary>Holds the key until done (at most 20 s), then lets it go and runs one frame.</summary>
    protected void DriveUntil(Key key, Func<bool> done)
    {
        keyboard[key].SetPressed(true);
        for (int i = 0; i < 1200 && !done(); i++)
            Run();
        keyboard[key].SetPressed(false);
        Run();
    }

    /// <summary>What the action writes to the console, the engine's Debug log among it.</summary>
    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>An object with a trigger box collider.</summary>
    protected static GameObject Trigger(string name, Vector3 size)
    {
        var go = new GameObject(name);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go;
    }

    /// <summary>An object with a rigidbody and a unit box collider.</summary>
    protected static GameObject Body(string name, Vector3 position, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        return go;
    }

    public void Dispose()
    {
        foreach (InputDevice device in InputSystem.devices.ToArray())
            InputSystem.RemoveDevice(device);
    }
}
