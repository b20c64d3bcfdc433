using System;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for the tests: a fresh world, the title scene's boot objects, and the
/// objects and fields a scene would hold.
/// </summary>
public static class TestScene
{
    /// <summary>
    /// Resets the engine and the game's static events, then boots GameManager and GPGSManager
    /// (with PurchaserManager and AdsManager) as the title scene does.
    /// </summary>
    public static GameManager Boot()
    {
        EngineHost.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !type.ContainsGenericParameters)
                    field.SetValue(null, null);
            }
        }
        GameObject gameManager = new GameObject("GameManager");
        gameManager.AddComponent<GameManager>();
        GameObject gpgs = new GameObject("GPGSManager");
        gpgs.SetActive(false);
        gpgs.AddComponent<GPGSManager>();
        gpgs.AddComponent<PurchaserManager>();
        gpgs.AddComponent<AdsManager>();
        gpgs.SetActive(true);
        EngineHost.RunFrames(2);
        return GameManager.instance;
    }

    public static DataManager Data
    {
        get { return GameManager.instance.m_DataManager; }
    }

    /// <summary>
    /// A new inactive object holding T, under parent when one is given: set its fields, then
    /// activate it, as a scene does.
    /// </summary>
    public static T Create<T>(Transform parent = null) where T : Component
    {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.SetActive(false);
        if (parent != null)
            obj.transform.SetParent(parent);
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// A new active object holding T (a UI component, a Text or a Button, say).
    /// </summary>
    public static T Make<T>(Transform parent = null) where T : Component
    {
        T component = Create<T>(parent);
        component.gameObject.SetActive(true);
        return component;
    }

    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return Field(target, field).GetValue(target);
    }

    static FieldInfo Field(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
                return field;
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }
}
