using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts on a fresh engine, with its saves in a folder of its own and the log kept.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected readonly List<string> logs = new List<string>();
    protected readonly List<string> errors = new List<string>();

    protected TestBase()
    {
        EngineHost.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "climb-tests", Guid.NewGuid().ToString());
        Application.logMessageReceived += Record;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        EngineHost.Reset();
    }

    void Record(string condition, string stackTrace, LogType type)
    {
        (type == LogType.Log ? logs : errors).Add(condition);
    }

    /// <summary>Adds a script to a new object; Awake and OnEnable wait until setup has set its fields.</summary>
    protected static T Make<T>(Action<T> setup = null) where T : Component
    {
        T made = null;
        EngineHost.Build(() =>
        {
            made = new GameObject(typeof(T).Name).AddComponent<T>();
            if (setup != null) setup(made);
        });
        return made;
    }

    protected static GameObject Child(Transform parent, string name = "child")
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }
}
