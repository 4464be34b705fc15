using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a test from cleared PlayerPrefs and a freshly loaded scene, built by the example's
/// Scenes and played by the player loop.
/// </summary>
static class Play
{
    public static void Scene(int index)
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        SceneManager.LoadScene(index);
        PlayerLoop.Play(0.1f);
    }

    public static Game Level(int number)
    {
        Scene(number);
        return UnityEngine.Object.FindObjectsOfType<Game>().Single();
    }

    /// <summary>Each command as typed at the program, which must know it.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Program.Command(command));
    }

    /// <summary>Plays frame by frame until done, for at most that many seconds.</summary>
    public static bool Until(Func<bool> done, float seconds)
    {
        for (float played = 0; !done() && played < seconds; played += 0.02f)
            PlayerLoop.Play(0.02f);
        return done();
    }
}
