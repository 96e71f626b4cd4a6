using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh engine, its own persistentDataPath (so a fresh PlayerPrefs) and the game's statics as at start.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A unique folder per test, so no test sees another's PlayerPrefs file; Dispose deletes it
    /// along with the engine state.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "uatc-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        ResetStatics();
    }

    // The statics' first values (a type initializer does not run again when invoked), put back per test and per relaunch.
    static readonly (FieldInfo field, object value)[] initial = new[] { typeof(MainVars), typeof(StoreManager), typeof(TestVersion) }
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected static void ResetStatics()
    {
        // Arrays come back as copies and lists as new empty lists of the same type, so a test's
        // changes never reach the captured values; a list static always restarts empty, whatever
        // it first held.
        foreach (var (field, value) in initial)
            field.SetValue(null, value is Array a ? a.Clone() : value is IList list ? Activator.CreateInstance(list.GetType()) : value);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }

    // A scene object with a component on it, as a scene would hold it.
    protected static T Make<T>(string name = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent, false);
        // Every GameObject already has a Transform and AddComponent cannot add a second one, so
        // that case returns the existing one.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }
}
