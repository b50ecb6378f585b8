// Stand-in for Unity's Input System package: keyboards and gamepads whose buttons the host presses
// before a frame, input actions bound by path, and PlayerInput sending OnMove from its paired pad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum Key { A, D, E, R, S, W, Tab, Enter, Backspace, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class InputSystem
    {
        static readonly List<InputDevice> connected = new List<InputDevice>();

        public static IReadOnlyList<InputDevice> devices => connected;

        public static T AddDevice<T>() where T : InputDevice, new()
        {
            var device = new T();
            connected.Add(device);
            return device;
        }

        public static void RemoveDevice(InputDevice device) => connected.Remove(device);

        internal static void Advance()
        {
            foreach (InputDevice device in connected)
                foreach (ButtonControl control in device.controls)
                    control.Advance();
        }
    }

    public class InputDevice
    {
        internal readonly List<ButtonControl> controls = new List<ButtonControl>();

        internal T Add<T>(T control) where T : ButtonControl
        {
            controls.Add(control);
            return control;
        }

        /// <summary>The control a binding path names after the device, such as "buttonSouth" or "r".</summary>
        internal virtual ButtonControl Control(string name) => null;
    }

    public class ButtonControl
    {
        bool wanted, now, before;

        internal ButtonControl(InputDevice device) { this.device = device; }

        public InputDevice device { get; }
        public bool isPressed => now;
        public bool wasPressedThisFrame => now && !before;
        public bool wasReleasedThisFrame => before && !now;

        /// <summary>For the host: the state the control takes at the next frame.</summary>
        public void SetPressed(bool pressed) => wanted = pressed;

        internal void Advance()
        {
            before = now;
            now = wanted;
        }
    }

    public class KeyControl : ButtonControl
    {
        internal KeyControl(InputDevice device) : base(device) { }
    }

    public class Keyboard : InputDevice
    {
        readonly Dictionary<Key, KeyControl> keys = new Dictionary<Key, KeyControl>();

        /// <summary>The keyboard added last, or null.</summary>
        public static Keyboard current => InputSystem.devices.OfType<Keyboard>().LastOrDefault();

        public KeyControl this[Key key] => keys.TryGetValue(key, out KeyControl control) ? control : keys[key] = Add(new KeyControl(this));

        public KeyControl wKey => this[Key.W];
        public KeyControl aKey => this[Key.A];
        public KeyControl sKey => this[Key.S];
        public KeyControl dKey => this[Key.D];
        public KeyControl eKey => this[Key.E];
        public KeyControl tabKey => this[Key.Tab];
        public KeyControl backspaceKey => this[Key.Backspace];
        public KeyControl upArrowKey => this[Key.UpArrow];
        public KeyControl downArrowKey => this[Key.DownArrow];
        public KeyControl leftArrowKey => this[Key.LeftArrow];
        public KeyControl rightArrowKey => this[Key.RightArrow];

        internal override ButtonControl Control(string name) => this[Enum.Parse<Key>(name, true)];
    }

    public class Gamepad : InputDevice
    {
        public Gamepad()
        {
            buttonSouth = Add(new ButtonControl(this));
            rightTrigger = Add(new ButtonControl(this));
        }

        /// <summary>Connected gamepads in the order added.</summary>
        public static IReadOnlyList<Gamepad> all => InputSystem.devices.OfType<Gamepad>().ToList();

        /// <summary>The gamepad added last, or null.</summary>
        public static Gamepad current => all.LastOrDefault();

        public ButtonControl buttonSouth { get; }
        public ButtonControl rightTrigger { get; }

        /// <summary>Set by the host.</summary>
        public Vector2 leftStick;

        internal override ButtonControl Control(string name) =>
            name == nameof(buttonSouth) ? buttonSouth : name == nameof(rightTrigger) ? rightTrigger : null;
    }

    public class InputAction
    {
        readonly List<string> bindings = new List<string>();
        bool enabled;

        public ButtonControl activeControl { get; private set; }

        /// <summary>A path such as "&lt;Gamepad&gt;/buttonSouth" matches that control on every connected device of that kind.</summary>
        public void AddBinding(string path) => bindings.Add(path);

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public bool WasPressedThisFrame()
        {
            if (!enabled) return false;
            foreach (string[] path in bindings.Select(b => b.Split('/')))
                foreach (InputDevice device in InputSystem.devices)
                    if ("<" + device.GetType().Name + ">" == path[0] && device.Control(path[1]) is ButtonControl control && control.wasPressedThisFrame)
                    {
                        activeControl = control;
                        return true;
                    }
            return false;
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action };
    }

    public class InputValue
    {
        readonly object value;

        /// <summary>For the host: a value as an action would hand it on.</summary>
        public InputValue(object value) { this.value = value; }

        public T Get<T>() => (T)value;

        /// <summary>The value read as a button.</summary>
        public bool isPressed => value is bool pressed ? pressed : value is float f && f >= 0.5f;
    }

    public class PlayerInput : MonoBehaviour
    {
        /// <summary>The pad the host paired this player with; unpaired, it sends nothing.</summary>
        public Gamepad gamepad;

        void Update()
        {
            if (gamepad != null) gameObject.SendMessage("OnMove", new InputValue(gamepad.leftStick));
        }
    }
}
