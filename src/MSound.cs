using UnityEngine;

/// <summary>
/// The sound effects setting: the saved volume, 1 when none is saved.
/// </summary>
public static class MSound
{
    public static float volume
    {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
    }
}
