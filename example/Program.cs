using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the main menu.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        PlayerLoop.Play(0.25f);
    }
}
