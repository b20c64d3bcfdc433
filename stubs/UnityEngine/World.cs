// Stand-in for the Unity engine: the player loop (messages, frames, destroy, instantiate); engine internals.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal struct PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        internal static readonly List<Exception> Errors = new List<Exception>();
        internal static bool InFrame;
        internal static int FrameCount;

        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags k_Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("[Exception] " + e);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        // The parameterless method of that name, most derived first, any visibility.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, k_Declared, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            s_Messages[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m != null && !mb.m_Destroyed)
            {
                // A Start declared as IEnumerator is only called here, and the returned enumerator
                // is dropped, so its body never runs; Unity runs such a Start as a coroutine.
                Call(mb, m, null);
            }
        }

        // The object and its descendants, parents first.
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            AddSubtree(root.transform, result);
            return result;
        }

        private static void AddSubtree(Transform tr, List<GameObject> result)
        {
            result.Add(tr.gameObject);
            foreach (Transform child in tr.m_Children.ToArray())
            {
                AddSubtree(child, result);
            }
        }

        // Awake (once) and OnEnable for the behaviours of an object tree that has become active.
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Awaken(mb);
                    }
                }
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Running && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_Running = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.m_Running)
            {
                mb.m_Running = false;
                Send(mb, "OnDisable");
            }
        }

        // Inside a frame the destroy happens at the frame's end, as in Unity; outside a frame at once.
        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (InFrame)
            {
                s_PendingDestroy.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken)
                        {
                            Send(mb, "OnDestroy");
                        }
                    }
                }
                go.transform.AttachRaw(null);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components)
                    {
                        Forget(c);
                    }
                    g.m_Destroyed = true;
                    Objects.Remove(g);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_Awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                }
                comp.gameObject?.m_Components.Remove(comp);
                Forget(comp);
            }
        }

        private static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.m_Running = false;
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
        }

        // One frame: time, input, Start, Update, coroutines, Invoke, LateUpdate, then the deferred destroys.
        internal static void RunFrame()
        {
            InFrame = true;
            FrameCount++;
            Time.Advance();
            Input.BeginFrame();
            try
            {
                List<MonoBehaviour> running = new List<MonoBehaviour>();
                foreach (GameObject go in Objects)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is MonoBehaviour mb && mb.m_Running)
                        {
                            running.Add(mb);
                        }
                    }
                }
                foreach (MonoBehaviour mb in running)
                {
                    if (mb.m_Running && !mb.m_Started)
                    {
                        mb.m_Started = true;
                        Send(mb, "Start");
                    }
                }
                // No FixedUpdate or OnGUI pass runs here, unlike Unity's player loop.
                SendAll(running, "Update");
                foreach (Coroutine c in Coroutines.ToArray())
                {
                    if (c.Ready())
                    {
                        c.Step();
                    }
                }
                Coroutines.RemoveAll(c => c.m_Done);
                foreach (PendingInvoke pending in Invokes.ToArray())
                {
                    if (pending.due <= Time.time && Invokes.Remove(pending))
                    {
                        MethodInfo m = FindMessage(pending.owner.GetType(), pending.method);
                        if (m == null)
                        {
                            Debug.LogError("Trying to Invoke method: " + pending.owner.GetType().Name + "." + pending.method + " couldn't be called.");
                        }
                        else if (!pending.owner.m_Destroyed)
                        {
                            Call(pending.owner, m, null);
                        }
                    }
                }
                SendAll(running, "LateUpdate");
                while (s_PendingDestroy.Count > 0)
                {
                    Object obj = s_PendingDestroy[0];
                    s_PendingDestroy.RemoveAt(0);
                    DestroyNow(obj);
                }
            }
            finally
            {
                Input.EndFrame();
                InFrame = false;
            }
        }

        private static void SendAll(List<MonoBehaviour> running, string message)
        {
            foreach (MonoBehaviour mb in running)
            {
                if (mb.m_Running && mb.m_Started)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void Reset()
        {
            // OnDestroy handlers may create objects; a few rounds take those too.
            for (int round = 0; round < 3 && Objects.Count > 0; round++)
            {
                foreach (GameObject go in Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            foreach (GameObject go in Objects)
            {
                go.m_Destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            s_PendingDestroy.Clear();
            Errors.Clear();
            FrameCount = 0;
        }

        // Single-mode scene load: every root object not kept by DontDestroyOnLoad goes.
        internal static void UnloadScene()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy)
                {
                    DestroyNow(go);
                }
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, parent, map);
            root.name = source.name + "(Clone)";
            foreach (object clone in new List<object>(map.Values))
            {
                if (clone is Component c && !(c is Transform))
                {
                    RemapFields(c, map);
                    c.OnCloned();
                }
            }
            if (root.activeInHierarchy)
            {
                Activate(root);
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform)
            {
                go.ReplaceTransform(new RectTransform());
            }
            go.transform.CopyLocal(source.transform);
            go.transform.AttachRaw(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component c = (Component)source.m_Components[i].CloneRaw();
                c.m_GameObject = go;
                go.m_Components.Add(c);
                map[source.m_Components[i]] = c;
            }
            foreach (Transform child in source.transform.m_Children.ToArray())
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Points the copied fields at the clones of objects inside the cloned tree; lists and arrays are
        // copied, and the project's serializable classes and structs too where Unity serializes the field.
        private static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(k_Declared))
                {
                    if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string))
                    {
                        continue;
                    }
                    object value = f.GetValue(target);
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized;
                    object remapped = Remap(value, map, serialized);
                    if (!ReferenceEquals(value, remapped))
                    {
                        f.SetValue(target, remapped);
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map, bool serialized)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Events.UnityEvent)
            {
                // Every UnityEvent field becomes a new, empty event here, so listeners set on the
                // original are lost; Unity copies a serialized event's persistent listeners to the
                // clone.
                return Activator.CreateInstance(value.GetType(), true);
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map, serialized), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map, serialized));
                }
                return list;
            }
            if (serialized && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object copy = s_MemberwiseClone.Invoke(value, null);
                map[value] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return value;
        }
    }
}
