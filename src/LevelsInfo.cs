using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level list: scene 0 is the main menu and scenes 1 to LevelsCount are the levels. Each
/// level's status (open) and progress (stars) are kept in PlayerPrefs.
/// </summary>
public static class LevelsInfo
{
    public static readonly int LevelsCount = 2;
    public static readonly bool UseStars = true;

    public static int GetCurrentLevel()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    public static void LoadLevel(int level)
    {
        SceneManager.LoadScene(level);
    }

    public static bool GetStatus(int level)
    {
        return PlayerPrefs.GetInt("Level" + level + "Status") == 1;
    }

    public static void SetStatus(int level, bool unlocked)
    {
        PlayerPrefs.SetInt("Level" + level + "Status", unlocked ? 1 : 0);
    }

    public static int GetProgress(int level)
    {
        return PlayerPrefs.GetInt("Level" + level + "Progress");
    }

    public static void SetProgress(int level, int progress)
    {
        PlayerPrefs.SetInt("Level" + level + "Progress", progress);
    }
}
