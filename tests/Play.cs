using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one global state: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine anew and loads the scene that it builds, as Unity loads a saved scene.
public abstract class Play
{
    protected Play()
    {
        Host.Reset();
    }

    protected static void Load(Action _build, string _scene = "Test")
    {
        Host.scenes[_scene] = _build;
        SceneManager.LoadScene(_scene);
        Host.Step();
    }

    protected static void Tap(KeyCode _key)
    {
        Host.Press(_key);
        Host.Step();
        Host.Release(_key);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
}
