using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine is one global state: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine anew and loads the scene that it builds, as Unity loads a saved scene.
public abstract class Play
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a reset engine.
    /// </summary>
    protected Play()
    {
        Host.Reset();
    }

    protected static void Load(Action _build, string _scene = "Test")
    {
        // The builder is registered under the scene's name before the load, so loading that name
        // builds this scene.
        Host.scenes[_scene] = _build;
        SceneManager.LoadScene(_scene);
        // A loaded scene becomes active only on the next frame, so one step runs before the test
        // goes on.
        Host.Step();
    }

    // Something small tagged _tag touches _target for one frame, then goes.
    protected static void Hit(GameObject _target, string _tag)
    {
        GameObject other = new GameObject(_tag, typeof(BoxCollider2D)) { tag = _tag };
        other.GetComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.12f);
        other.transform.position = _target.transform.position;
        Host.Step();
        // Destroy only acts at the end of a frame, so deactivating first ends the contact at once.
        other.SetActive(false);
        Object.Destroy(other);
    }

    // Steps until an object of type T is active, for at most _seconds.
    protected static T WaitFor<T>(float _seconds) where T : Object
    {
        // If nothing appears in time, First throws on the empty result and fails the test.
        for (float time = 0; time < _seconds && Object.FindObjectsOfType<T>().Length == 0; time += Time.fixedDeltaTime)
            Host.Step();
        return Object.FindObjectsOfType<T>().First();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
}
