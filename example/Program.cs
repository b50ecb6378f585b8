/*
 * Main drives a console game loop. Scenes.Register supplies the scene builders that
 * SceneManager.LoadScene runs. Each typed line becomes key states on the added keyboard plus a run
 * of Engine.Frame steps. Status then reads back the static references that Scenes fills while it
 * builds the game scene. Quitting is seen only between lines, so the line that caused it still
 * runs its frames and prints its status first.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: adds a keyboard, loads Main_Menu and runs the loop from typed lines. Each line runs some
/// frames of 1/60 s (a number says how many, default 1) with the named keys held, after "start" or
/// "exit" click the menu's buttons, and prints one status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Keyboard keyboard = InputSystem.AddDevice<Keyboard>();
        bool quit = false;
        // The flag is checked only before the next line is read, so a quit raised mid-line still
        // lets that line finish.
        Application.quitting += () => quit = true;
        // Registration must come first, or LoadScene would have no builder for "Main_Menu".
        Scenes.Register();
        SceneManager.LoadScene("Main_Menu");

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            int frames = 1;
            var held = new System.Collections.Generic.List<Key>();
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Numbers are tried before key names. The last number on a line wins, so "3 w 5"
                // runs 5 frames, and a negative count such as "-2" runs none.
                if (int.TryParse(word, out int count)) frames = count;
                else if (word == "start" || word == "exit")
                {
                    if (!Scenes.Menu) Console.WriteLine("No menu in this scene");
                    else if (word == "start") Scenes.Menu.StartGame();
                    else Scenes.Menu.ExitGame();
                }
                else if (Enum.TryParse(word, true, out Key key)) held.Add(key);
                else Console.WriteLine("Unknown word: " + word);
            }
            // Every named key stays pressed for all of the line's frames and is released only
            // after the last one. A key named twice is simply pressed twice.
            held.ForEach(k => keyboard[k].SetPressed(true));
            for (int i = 0; i < frames; i++)
                Engine.Frame(1f / 60f);
            held.ForEach(k => keyboard[k].SetPressed(false));
            Console.WriteLine(Status());
        }
    }

    static string Status()
    {
        // The invariant culture keeps a dot as the decimal separator whatever the machine's
        // locale, for example "t=1.50 Game".
        string status = string.Format(CultureInfo.InvariantCulture, "t={0:0.00} {1}", Time.time, SceneManager.GetActiveScene().name);
        // Rover is set only by the game scene's builder, so on the menu the line stops after time
        // and scene name.
        if (!Scenes.Rover) return status;
        DroneController drone = Scenes.Drone.GetComponent<DroneController>();
        GameObject held = Scenes.Rover.GetComponent<RoverPickup>().GetHeldObject();
        // The first active panel wins, checked in the order multiplayer, rover, drone. With none
        // active the result is null and prints as "none".
        GameObject panel = new[] { Scenes.Ui.multiplayerUI, Scenes.Ui.roverUI, Scenes.Ui.droneUI }.FirstOrDefault(p => p.activeSelf);
        return status + string.Format(CultureInfo.InvariantCulture, " rover={0} drone={1} {2} panel={3} counter={4} holds={5} fov={6:0.0}",
            Scenes.Rover.transform.position, Scenes.Drone.transform.position, drone.isControlled ? "flying" : "carried",
            panel ? panel.name : "none", Scenes.Counter.text, held ? held.name : "nothing", Scenes.MainCamera.GetComponent<Camera>().fieldOfView);
    }
}
