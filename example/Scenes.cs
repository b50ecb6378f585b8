/*
 * Register maps each scene name to a builder method that the scene manager runs on load. The
 * builders create objects through four small helpers and wire components to each other by
 * assigning their public fields. They also store the parts that outside code reads in the static
 * fields. Those statics are overwritten each time a scene is built and are not cleared when the
 * other scene loads. The game layout runs along +z from the rover at the origin: collectables,
 * metal wall, door, then cutscene trigger.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The engine host's part: the two scenes in build order, built in code with the objects, components and
/// field values that the scene files would hold. The fields name the parts that the status line and the
/// tests read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used both as the Magnet object's layer and as a mask bit: 1 &lt;&lt; 8 is 256, so pickup and
    /// air push consider only objects on this layer.
    /// </summary>
    public const int MagnetLayer = 8;
    /// <summary>
    /// The drone sits on layer 9 (mask bit 512), outside both masks, so it is neither picked up nor
    /// pushed by its own air push.
    /// </summary>
    public const int DroneLayer = 9;

    /// <summary>
    /// Set by BuildMenu. The remaining fields are set by BuildGame.
    /// </summary>
    public static MainMenu Menu;
    public static GameObject Rover, Drone, Magnet;
    public static CameraController MainCamera;
    public static GameManager Manager;
    public static UIInfoManager Ui;
    public static TMP_Text Counter;
    public static MetalWallOpener Wall;
    public static WallTrigger Door;
    public static CutsceneTrigger Cutscene;

    public static void Register()
    {
        UnityEngine.SceneManagement.SceneManager.AddScene("Main_Menu", BuildMenu);
        UnityEngine.SceneManagement.SceneManager.AddScene("Game", BuildGame);
    }

    /// <summary>
    /// The tag is set in the initializer, so it holds before any component is added. Parenting
    /// comes before placement, so position is taken as a world position.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    static AudioSource Sound(GameObject on, string clip, float seconds)
    {
        AudioSource source = on.AddComponent<AudioSource>();
        // The sample count is seconds times the 44100 Hz rate in mono, so the clip lasts the given
        // seconds: 0.5 gives 22050 samples, which is half a second.
        source.clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false);
        return source;
    }

    static BoxCollider Box(GameObject on, Vector3 size, bool trigger = false)
    {
        BoxCollider box = on.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static VideoPlayer Video(GameObject on, double seconds)
    {
        VideoPlayer video = on.AddComponent<VideoPlayer>();
        video.clip = new VideoClip(seconds);
        return video;
    }

    static void BuildMenu()
    {
        // The MainCamera tag is what Camera.main looks for.
        GameObject camera = Make("Main Camera", new Vector3(0f, 1f, -10f), tag: "MainCamera");
        camera.AddComponent<Camera>();

        GameObject menuRoot = Make("MenuRoot", Vector3.zero);
        GameObject logo = Make("Logo", Vector3.zero, menuRoot.transform);
        logo.AddComponent<Image>();
        GifPlayer gif = logo.AddComponent<GifPlayer>();
        // GifPlayer gets three sprites as its frames.
        gif.frames = new[] { new Sprite { name = "logo0" }, new Sprite { name = "logo1" }, new Sprite { name = "logo2" } };
        GameObject title = Make("Title", Vector3.zero);
        GameObject cutsceneCanvas = Make("CutsceneCanvas", Vector3.zero);
        // The canvas starts hidden.
        cutsceneCanvas.SetActive(false);

        GameObject menu = Make("Menu", Vector3.zero);
        Menu = menu.AddComponent<MainMenu>();
        MainMenuCutscenePlayer intro = menu.AddComponent<MainMenuCutscenePlayer>();
        // The intro video lives on the camera object. The player then moves on to the "Game"
        // scene, hides menuRoot and title, and shows the cutscene canvas.
        intro.videoPlayer = Video(camera, 2);
        intro.nextSceneName = "Game";
        intro.menuRoot = menuRoot;
        intro.menuObjects = new[] { title };
        intro.cutsceneCanvas = cutsceneCanvas;
        // MainMenu reaches the intro player only through this field.
        Menu.cutscenePlayer = intro;
    }

    static void BuildGame()
    {
        // The rover stays at the origin during the build, so its children's local offsets below
        // equal their world positions.
        Rover = Make("Rover", Vector3.zero, tag: "Rover");
        Box(Rover, Vector3.one);
        PlayerMovement movement = Rover.AddComponent<PlayerMovement>();
        movement.prefabAnimator = Make("RoverModel", Vector3.zero, Rover.transform).AddComponent<Animator>();
        movement.wheelLoopAudio = Sound(Rover, "wheels", 1f);
        movement.motorAudio = Sound(Rover, "motor", 1f);
        movement.brakeAudioSource = Sound(Rover, "brake", 0.5f);
        movement.trailParticles = Make("Trail", Vector3.zero, Rover.transform).AddComponent<ParticleSystem>();
        RoverPickup pickup = Rover.AddComponent<RoverPickup>();
        pickup.handEmpty = Make("Hand", new Vector3(0f, 0.5f, 0.6f), Rover.transform).transform;
        pickup.pickupRange = 2f;
        // Only objects on the magnet layer can be picked up, within 2 units of the hand.
        pickup.pickupLayer = 1 << MagnetLayer;
        pickup.pickupAction = new InputAction();
        pickup.pickupAction.AddBinding("<Gamepad>/buttonSouth");
        WheelTextureOffset wheels = Rover.AddComponent<WheelTextureOffset>();
        wheels.playerMovement = movement;
        wheels.wheelMaterial = new Material { name = "WheelMaterial" };
        PlayerInput roverInput = Rover.AddComponent<PlayerInput>();
        // The first connected gamepad drives the rover and the second the drone. When fewer are
        // connected, the input gets null.
        roverInput.gamepad = Gamepad.all.Count > 0 ? Gamepad.all[0] : null;
        GameObject carriedDrone = Make("CarriedDrone", new Vector3(0f, 0.7f, -0.3f), Rover.transform);
        // The carried model and the carry point share the same offset behind and above the rover.
        Transform carryPoint = Make("CarryPoint", new Vector3(0f, 0.7f, -0.3f), Rover.transform).transform;
        Transform spawnPoint = Make("DroneSpawn", new Vector3(0f, 1f, 0f), Rover.transform).transform;

        // The drone is placed at the spawn point's world position (0, 1, 0) but is not parented to
        // the rover, so it does not follow it.
        Drone = Make("Drone", spawnPoint.position, tag: "Drone");
        Drone.layer = DroneLayer;
        Box(Drone, Vector3.one);
        DroneController drone = Drone.AddComponent<DroneController>();
        // The flying body starts hidden under the drone at the same spot, with its own Animator.
        drone.activeDrone = Make("DroneBody", spawnPoint.position, Drone.transform);
        drone.activeDrone.AddComponent<Animator>();
        drone.activeDrone.SetActive(false);
        drone.carriedDrone = carriedDrone;
        drone.carryPoint = carryPoint;
        drone.spawnPoint = spawnPoint;
        // The arrow floats one unit above the spawn point, at (0, 2, 0).
        drone.droneArrow = Make("DroneArrow", spawnPoint.position + new Vector3(0f, 1f, 0f), Drone.transform);
        drone.motorAudio = Sound(Drone, "drone motor", 1f);
        DroneAirPush airPush = Drone.AddComponent<DroneAirPush>();
        airPush.airPushParticles = Make("AirPush", spawnPoint.position, Drone.transform).AddComponent<ParticleSystem>();
        airPush.airPushAudio = Sound(Drone, "air", 1f);
        airPush.pushableLayer = 1 << MagnetLayer;
        PlayerBoundary boundary = Drone.AddComponent<PlayerBoundary>();
        PlayerInput droneInput = Drone.AddComponent<PlayerInput>();
        droneInput.gamepad = Gamepad.all.Count > 1 ? Gamepad.all[1] : null;

        GameObject camera = Make("Main Camera", new Vector3(0f, 10f, -10f), tag: "MainCamera");
        // From (0, 10, -10), looking at the origin tilts the camera 45 degrees down.
        camera.transform.LookAt(Vector3.zero);
        MainCamera = camera.AddComponent<CameraController>();
        MainCamera.player1 = Rover.transform;
        MainCamera.player2 = Drone.transform;
        // The boundary on the drone gets the camera that follows both players.
        boundary.cameraController = MainCamera;

        GameObject canvas = Make("Canvas", Vector3.zero);
        Ui = canvas.AddComponent<UIInfoManager>();
        Ui.uiCanvas = canvas;
        Ui.multiplayerUI = Make("MultiplayerPanel", Vector3.zero, canvas.transform);
        Ui.roverUI = Make("RoverPanel", Vector3.zero, canvas.transform);
        Ui.droneUI = Make("DronePanel", Vector3.zero, canvas.transform);
        // All three panels start hidden, so the status line shows "panel=none" until something
        // turns one on.
        foreach (GameObject panel in new[] { Ui.multiplayerUI, Ui.roverUI, Ui.droneUI })
            panel.SetActive(false);

        Manager = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
        Manager.roverMovement = movement;
        Manager.droneController = drone;
        Manager.roverInput = roverInput;
        Manager.droneInput = droneInput;
        // The manager gets both players' movement and input plus the UI, so it can act on both.
        Manager.uiInfo = Ui;

        GameObject counter = Make("Counter", Vector3.zero, canvas.transform);
        // The counter's text component is kept for the status line. The collectable manager gets
        // the object instead, through uiTextObject.
        Counter = counter.AddComponent<TextMeshProUGUI>();
        GameObject collectables = Make("Collectables", Vector3.zero);
        CollectableManager collected = collectables.AddComponent<CollectableManager>();
        collected.uiTextObject = counter;
        collected.audioSource = collectables.AddComponent<AudioSource>();
        // 22050 samples at 44100 Hz makes a half-second collect sound.
        collected.collectClip = AudioClip.Create("collect", 22050, 1, 44100, false);
        for (int i = 0; i < 3; i++)
        {
            // The items sit at z = 3, 5 and 7, straight ahead of the rover. Each has a 1 by 2 by 1
            // trigger box.
            GameObject item = Make("Collectable" + (i + 1), new Vector3(0f, 0f, 3f + 2f * i), collectables.transform);
            Box(item, new Vector3(1f, 2f, 1f), trigger: true);
            item.AddComponent<Collectable>();
        }

        // Placed at (1.5, 0, 1), within the 2-unit pickup range of the hand at (0, 0.5, 0.6).
        Magnet = Make("Magnet", new Vector3(1.5f, 0f, 1f), tag: "Magnet");
        Magnet.layer = MagnetLayer;
        Box(Magnet, Vector3.one);
        Magnet.AddComponent<MeshRenderer>();
        Magnet.AddComponent<PickableObject>();

        GameObject wall = Make("MetalWall", new Vector3(0f, 0f, 12f));
        // The solid wall spans z 11.75 to 12.25 and x from -3 to 3.
        BoxCollider wallCollider = Box(wall, new Vector3(6f, 3f, 0.5f));
        Wall = Make("MetalWallTrigger", new Vector3(0f, 0f, 11f)).AddComponent<MetalWallOpener>();
        // The trigger is 2 deep around z = 11, covering z 10 to 12, so the rover enters it just
        // before reaching the wall.
        Box(Wall.gameObject, new Vector3(6f, 3f, 2f), trigger: true);
        Wall.wallAnimator = wall.AddComponent<Animator>();
        // The opener controls the wall's animator and its solid collider, not its own trigger.
        Wall.wallCollider = wallCollider;

        GameObject door = Make("Door", new Vector3(0f, 0f, 16f));
        Door = Make("DoorTrigger", new Vector3(0f, 0f, 15f)).AddComponent<WallTrigger>();
        // The door repeats the wall layout four units further on: trigger over z 14 to 16, solid
        // door at z 15.75 to 16.25.
        Box(Door.gameObject, new Vector3(6f, 3f, 2f), trigger: true);
        Door.wallCollider = Box(door, new Vector3(6f, 3f, 0.5f));
        Door.wallAnimator = door.AddComponent<Animator>();
        Door.doorAudio = Sound(door, "door", 1f);
        Door.explosionParticle = Make("Explosion", door.transform.position, door.transform).AddComponent<ParticleSystem>();

        // The chained assignment fills both the static field and the local used for wiring below.
        CutsceneTrigger cutscene = Cutscene = Make("CutsceneTrigger", new Vector3(0f, 0f, 20f)).AddComponent<CutsceneTrigger>();
        // The cutscene zone covers z 19 to 21, past the door.
        Box(cutscene.gameObject, new Vector3(6f, 3f, 2f), trigger: true);
        GameObject cutsceneCanvas = Make("CutsceneCanvas", Vector3.zero);
        cutscene.cutsceneCanvas = cutsceneCanvas;
        // Unlike in the menu, the video player sits on the cutscene canvas itself and lasts 2
        // seconds.
        cutscene.videoPlayer = Video(cutsceneCanvas, 2);
        cutscene.playerController1 = movement;
        // The cutscene gets both players' controllers.
        cutscene.playerController2 = drone;

        InputAction restart = new InputAction();
        restart.AddBinding("<Keyboard>/r");
        // The restart action is bound to the keyboard's R key and handed over through an action
        // reference.
        Make("SceneRestart", Vector3.zero).AddComponent<SceneRestartController>().restartAction = InputActionReference.Create(restart);
    }
}
