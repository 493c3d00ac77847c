// Stand-in for the Unity engine, not the engine: objects, components, scripts with their
// coroutines, the animator and the speaker.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        private readonly List<Component> components = new List<Component>();

        // As in the engine, a new object joins the loaded scenes.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                script.Call(methodName, value);
            }
        }

        // Inactive objects included.
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        // Nothing rotates, so right is always the x axis.
        public Vector3 right => new Vector3(1f, 0f, 0f);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Runs the body at once up to its first yield; the frames resume it from there.
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Step())
            {
                coroutines.Add(coroutine);
            }
        }

        internal void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // By name, private ones too, as the engine calls Start, Update and messages.
        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, args);
        }
    }

    internal class Coroutine
    {
        private readonly IEnumerator routine;
        private int frame = -1;
        private float resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // Runs on to the next yield once due: null waits a frame, WaitForSeconds that much scaled
        // time. False once the body has ended.
        internal bool Step()
        {
            if (frame == Time.frameCount || Time.time < resumeAt)
            {
                return true;
            }
            if (!routine.MoveNext())
            {
                return false;
            }
            frame = Time.frameCount;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX;
    }

    // No controller graph: a state is known by its name and lasts one second at speed 1.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state { get; private set; }
        public float normalizedTime { get; internal set; }

        // The state already playing keeps on.
        public void Play(string stateName)
        {
            if (stateName != state)
            {
                SetTrigger(stateName);
            }
        }

        public void SetTrigger(string name)
        {
            state = name;
            normalizedTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = normalizedTime };
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // The speaker stand-in: the clip it last played.
        public AudioClip playing { get; private set; }

        public void Play()
        {
            playing = clip;
        }
    }
}
