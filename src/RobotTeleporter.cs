/*
 * Offers parameterless public methods, each logging its name, that move this object to one of
 * three marker transforms, fire the drone's Interrupt animator trigger, show or hide two item
 * objects, and start or stop two particle systems. Start logs each unassigned reference and sets
 * the initial state: sleep particles playing, piano particles cleared and both items hidden. Each
 * method returns quietly when its reference is missing, so the methods can be called in any order.
 */
using UnityEngine;

public class RobotTeleporter : MonoBehaviour
{
    public Transform pointTV;
    public Transform pointPuzzle;
    public Transform pointPiano;

    [Header("Drone")]
    public Animator droneAnimator;

    [Header("Particles")]
    public ParticleSystem sleepParticles;
    public ParticleSystem pianoParticles;

    [Header("Items")]
    public GameObject controllerObject;
    public GameObject puzzleObject;

    void Start()
    {
        Debug.Log("RobotTeleporter STARTED on: " + gameObject.name);

        // kontrola pointů
        if (pointTV == null) Debug.LogError("pointTV is NOT assigned!");
        if (pointPuzzle == null) Debug.LogError("pointPuzzle is NOT assigned!");
        if (pointPiano == null) Debug.LogError("pointPiano is NOT assigned!");

        if (droneAnimator == null) Debug.LogError("droneAnimator is NOT assigned!");

        if (sleepParticles == null) Debug.LogError("sleepParticles is NOT assigned!");
        if (pianoParticles == null) Debug.LogError("pianoParticles is NOT assigned!");

        // první spuštění
        if (sleepParticles != null)
            sleepParticles.Play();

        // Stops emission and also removes particles already emitted, including those of child
        // systems, so nothing stays visible.
        if (pianoParticles != null)
            pianoParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        // Both items start hidden, and the Show methods reveal them later.
        if (controllerObject != null)
            controllerObject.SetActive(false);

        if (puzzleObject != null)
            puzzleObject.SetActive(false);
    }

    // -------- TELEPORT --------

    public void GoToTV()
    {
        Debug.Log("EVENT: GoToTV triggered");

        if (pointTV == null) return;

        // Copies both the position and rotation of the marker, leaving scale and parent unchanged.
        transform.position = pointTV.position;
        transform.rotation = pointTV.rotation;
    }

    public void GoToPuzzle()
    {
        Debug.Log("EVENT: GoToPuzzle triggered");

        if (pointPuzzle == null) return;

        transform.position = pointPuzzle.position;
        transform.rotation = pointPuzzle.rotation;
    }

    public void GoToPiano()
    {
        Debug.Log("EVENT: GoToPiano triggered");

        if (pointPiano == null) return;

        transform.position = pointPiano.position;
        transform.rotation = pointPiano.rotation;
    }

    // -------- DRONE --------

    public void TriggerDroneInterrupt()
    {
        Debug.Log("EVENT: TriggerDroneInterrupt");

        if (droneAnimator == null) return;

        // Sets a trigger parameter named Interrupt, which the animator must define to react.
        droneAnimator.SetTrigger("Interrupt");
    }

    // -------- ITEMS --------

    public void ShowController()
    {
        Debug.Log("Controller ON");

        if (controllerObject != null)
            controllerObject.SetActive(true);
    }

    public void HideController()
    {
        Debug.Log("Controller OFF");

        if (controllerObject != null)
            controllerObject.SetActive(false);
    }

    public void ShowPuzzle()
    {
        Debug.Log("Puzzle ON");

        if (puzzleObject != null)
            puzzleObject.SetActive(true);
    }

    public void HidePuzzle()
    {
        Debug.Log("Puzzle OFF");

        if (puzzleObject != null)
            puzzleObject.SetActive(false);
    }

    // -------- PARTICLES --------

    public void SleepParticlesON()
    {
        Debug.Log("Sleep Particles ON");

        if (sleepParticles == null) return;
        // Plays the system, along with its children by default.
        sleepParticles.Play();
    }

    public void SleepParticlesOFF()
    {
        Debug.Log("Sleep Particles OFF");

        if (sleepParticles == null) return;
        // Clears live particles at once instead of letting them fade out.
        sleepParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    public void PianoParticlesON()
    {
        Debug.Log("Piano Particles ON");

        if (pianoParticles == null) return;
        // Plays the system, along with its children by default.
        pianoParticles.Play();
    }

    public void PianoParticlesOFF()
    {
        Debug.Log("Piano Particles OFF");

        if (pianoParticles == null) return;
        // Clears live particles at once instead of letting them fade out.
        pianoParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }
}
