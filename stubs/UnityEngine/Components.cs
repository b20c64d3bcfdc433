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
                // This takes the first active, enabled camera in World.Objects, while Unity picks
                // only an enabled camera tagged MainCamera.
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
            // Rotation and perspective are ignored: x and y are scaled by pixel height over twice
            // orthographicSize from the screen centre, so a 1280-pixel-high screen at size 6.4
            // gives 100 pixels per unit, and z is the plain world z offset.
            Vector3 d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + pixelWidth / 2f, d.y * PixelsPerUnit + pixelHeight / 2f, d.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        // Physics.Raycast finds nothing, so the ray carries no data.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray();
        }
    }

    public struct Ray
    {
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

        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters[name] = false; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object value) && value is bool b && b; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// This always returns true, while Unity returns false when the named clip can't be played.
        /// </summary>
        public bool Play(string animation)
        {
            return true;
        }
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

            public float startLifetimeMultiplier { get { return m_System.m_StartLifetimeMultiplier; } }
            public float startSpeedMultiplier { set { m_System.m_StartSpeedMultiplier = value; } }
            public float startSizeMultiplier { set { m_System.m_StartSizeMultiplier = value; } }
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

    // Keeps what it is told; plays nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;

        public void Play() { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }
}
