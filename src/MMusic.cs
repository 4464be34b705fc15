using UnityEngine;

/// <summary>
/// The music setting: the saved volume, 1 when none is saved.
/// </summary>
public static class MMusic
{
    public static float volume
    {
        get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
    }
}
