// A stand-in for the Unity engine (see README.md): components that only hold what the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
    }

    //Remembers what it is set, so that it can be read back
    public class Animator : Component
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public IReadOnlyDictionary<string, object> parameters => values;

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set in this stub, unlike Unity, where it turns false when the
        /// clip ends or playback stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}
