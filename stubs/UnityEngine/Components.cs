// Stand-in for the Unity engine: the drawn, animated and audible components, UI, events and scenes.
// Sounds and particles are not rendered; what was started is listed on the next screen.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public void Play() => Engine.played.Add(System.FormattableString.Invariant($"sound {gameObject.name} pitch {pitch:0.##}"));
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake;
        void Awake() { if (playOnAwake) Play(); }
        public void Play() => Engine.played.Add("particles " + gameObject.name);
    }

    // Keeps its parameters; Bind stands for a clip's animation event, sent when the Bool turns true.
    public class Animator : Behaviour
    {
        internal string state;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, string> clipEvents = new Dictionary<string, string>();

        public void Bind(string boolName, string message) => clipEvents[boolName] = message;
        public void Play(string stateName) => state = stateName;
        public void SetInteger(string name, int value) => parameters[name] = value;

        public void SetBool(string name, bool value)
        {
            bool was = parameters.TryGetValue(name, out object old) && (bool)old;
            parameters[name] = value;
            if (value && !was && clipEvents.TryGetValue(name, out string message)) Engine.events.Add((this, message));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}
