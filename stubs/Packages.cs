// Stand-in for Unity's UI, TextMeshPro, Video and SceneManagement parts: text and images that only hold
// their values, videos that count time and end (nothing is decoded), and scenes that the host builds in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.MonoBehaviour
    {
        public int value;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public VideoClip(double length) { this.length = length; }

        /// <summary>In seconds.</summary>
        public double length { get; }
    }

    public class VideoPlayer : Behaviour
    {
        double playedFor;

        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playedFor = 0;
        }

        /// <summary>At the clip's length it stops and raises loopPointReached.</summary>
        internal override void Advance(float deltaTime)
        {
            if (!isPlaying || (playedFor += deltaTime) < clip.length - 1e-5) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1;
        static int? pending;

        /// <summary>For the host: adds a scene in build order, or replaces the one of that name.</summary>
        public static void AddScene(string name, Action build)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) scenes.Add((name, build));
            else scenes[index] = (name, build);
        }

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        /// <summary>Asked for during a frame, the load happens at its end; otherwise at once.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.inFrame) pending = sceneBuildIndex;
            else Load(sceneBuildIndex);
        }

        public static Scene GetActiveScene() => new Scene { name = scenes[active].name, buildIndex = active };

        internal static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                Load(index);
            }
        }

        /// <summary>Destroys every object of the scene before and runs the new scene's build.</summary>
        static void Load(int index)
        {
            Action build = scenes[index].build;
            Engine.Clear();
            active = index;
            Engine.Build(build);
        }
    }
}
