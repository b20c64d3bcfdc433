// Stand-in for the Unity engine: built-in components that keep their state and draw or play nothing (Camera, Physics, Animator, ParticleSystem, AudioSource), attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A fixed orthographic projection: the camera's position is at the screen's centre.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 6.4f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.Objects)
                {
                    Camera cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        private float PixelsPerUnit { get { return pixelHeight / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + pixelWidth / 2f, d.y * PixelsPerUnit + pixelHeight / 2f, d.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            Vector3 origin = new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit + c.x, (position.y - pixelHeight / 2f) / PixelsPerUnit + c.y, c.z);
            return new Ray(origin, Vector3.forward);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public class Collider : Component
    {
    }

    // There are no colliders without scenes, so a ray hits nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    // Keeps its parameters; a trigger stays set (GetBool reads it) until ResetTrigger.
    public class Animator : Behaviour
    {
        private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        internal override void OnCloned()
        {
            m_Parameters = new Dictionary<string, object>(m_Parameters);
        }

        private T Get<T>(string name)
        {
            return m_Parameters.TryGetValue(name, out object value) && value is T t ? t : default(T);
        }

        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters[name] = false; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
    }

    public class Animation : Behaviour
    {
        private string m_Playing;

        public bool isPlaying { get { return m_Playing != null; } }

        public bool Play(string animation)
        {
            m_Playing = animation;
            return true;
        }

        public bool IsPlaying(string name) { return m_Playing == name; }

        public void Stop() { m_Playing = null; }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private float m_StartLifetimeMultiplier = 1f;
        private float m_StartSpeedMultiplier = 1f;
        private float m_StartSizeMultiplier = 1f;

        // A copy of the module still writes to its particle system, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float startLifetimeMultiplier
            {
                get { return m_System.m_StartLifetimeMultiplier; }
                set { m_System.m_StartLifetimeMultiplier = value; }
            }

            public float startSpeedMultiplier
            {
                get { return m_System.m_StartSpeedMultiplier; }
                set { m_System.m_StartSpeedMultiplier = value; }
            }

            public float startSizeMultiplier
            {
                get { return m_System.m_StartSizeMultiplier; }
                set { m_System.m_StartSizeMultiplier = value; }
            }
        }

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return m_Playing; } }
        public float time { get; set; }

        public void Play() { m_Playing = true; }

        public void Stop()
        {
            m_Playing = false;
            time = 0f;
        }
    }

    // Keeps what it is told; plays nothing, so a started clip plays until stopped.
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }
}
