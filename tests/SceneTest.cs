/*
 * Base of the scene tests. The constructor resets the host and redirects the console into `log`,
 * and Dispose resets again and restores the console. Load registers the scenes, loads one and runs
 * a frame. Find, All and Enemy look objects up among the current scene objects by name or
 * component.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Base of the scene tests: a clean engine, the player's scenes, the printed log kept in `log`.
public abstract class SceneTest : IDisposable
{
    readonly TextWriter oldOut = Console.Out;
    /// <summary>
    /// Protected so derived tests can search the printed messages.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Host.Reset();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(oldOut);
    }

    protected static GameObject Find(string name) => Host.SceneObjects().Find(g => g.name == name);
    protected static T[] All<T>() => Host.SceneObjects().SelectMany(g => g.GetComponents<T>()).ToArray();
    /// <summary>
    /// The null-conditional returns null for an enemy that has not appeared or has already been
    /// removed, instead of throwing.
    /// </summary>
    protected static UnitEnemy Enemy(int n) => Find("Enemy" + n)?.GetComponent<UnitEnemy>();

    protected static void Load(string scene)
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
        Host.Frame();
    }
}
