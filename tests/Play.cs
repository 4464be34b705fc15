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
        return Object.FindObjectsOfType<Game>().Single();
    }
}
