// Stand-in for the Unity engine (not Unity itself): sprites, the animator, sound, camera, input, time,
// the debug log, UI text and scene loading. There is no renderer and no sound device: a sprite only
// tells the host what would be on screen, and a clip plays nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
    }

    // A clip's length, whether it loops, and its events: the script function called at a time in the clip.
    public class AnimationClip
    {
        public float length;
        public bool loop;
        public List<(float time, string function)> events = new List<(float, string)>();
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public string state = "";
        float time;

        // Playing the state already playing goes on with it, as Animator.Play does by default.
        public void Play(string stateName)
        {
            if (stateName != state)
            {
                state = stateName;
                time = 0;
            }
        }

        internal void Advance(float dt)
        {
            if (!clips.TryGetValue(state, out var clip))
            {
                return;
            }
            var playing = state;
            var from = time;
            time += dt;
            if (time >= clip.length)
            {
                time = clip.loop ? time - clip.length : clip.length;
                if (!Fire(clip, playing, from, clip.length) || !clip.loop)
                {
                    return;
                }
                from = 0;
            }
            Fire(clip, playing, from, time);
        }

        // Calls the events after 'from' up to 'to'; false once an event has changed the state.
        bool Fire(AnimationClip clip, string playing, float from, float to)
        {
            foreach (var e in clip.events.Where(e => e.time > from && e.time <= to))
            {
                SendMessage(e.function);
                if (state != playing)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    // Axes and buttons as the host holds them; a button's down and up are each true for the one frame it changed.
    public static class Input
    {
        static float horizontal;
        static float vertical;
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> before = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static HashSet<string> up = new HashSet<string>();

        public static void Hold(float horizontalAxis, float verticalAxis, params string[] buttons)
        {
            horizontal = horizontalAxis;
            vertical = verticalAxis;
            held = new HashSet<string>(buttons);
        }

        internal static void NextFrame()
        {
            down = new HashSet<string>(held.Except(before));
            up = new HashSet<string>(before.Except(held));
            before = new HashSet<string>(held);
        }

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
    }

    public static class Time
    {
        public static float deltaTime => Engine.timeStep;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message.ToString());
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
