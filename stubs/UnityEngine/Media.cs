// Stand-in for the Unity engine's sound, particles, animation, rendering and camera: they keep their state and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // Sound runs in real time: a source plays from Play until its clip's length has passed, or Stop.
    public class AudioSource : Behaviour
    {
        double m_startedAt = double.MinValue;

        public AudioClip clip;
        public bool mute;

        public bool isPlaying
        {
            get { return clip != null && Host.realTime - m_startedAt < clip.length; }
        }

        public void Play()
        {
            m_startedAt = Host.realTime;
        }

        public void Stop()
        {
            m_startedAt = double.MinValue;
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    // Keeps its parameters; a trigger sends the animation events that the scene gave it, in scaled time.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        readonly List<KeyValuePair<string, KeyValuePair<float, string>>> m_events = new List<KeyValuePair<string, KeyValuePair<float, string>>>();

        public void AddEvent(string trigger, float delay, string message)
        {
            m_events.Add(new KeyValuePair<string, KeyValuePair<float, string>>(trigger, new KeyValuePair<float, string>(delay, message)));
        }

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            foreach (KeyValuePair<string, KeyValuePair<float, string>> e in m_events)
            {
                string message = e.Value.Value;
                if (e.Key == name) Host.After(e.Value.Key, () => { if (this) gameObject.SendMessage(message); });
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        // The camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy) return go.GetComponent<Camera>();
                return null;
            }
        }

        // A plain top-down mapping: 20 units across and 40 along the road fill the view.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / 20f + 0.5f, d.z / 40f + 0.5f, -d.y);
        }
    }
}
