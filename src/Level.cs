/*
 * Sets up one level-select button: on Start it reads from LevelsInfo whether the level is unlocked
 * and how many stars it earned, then shows the matching sprite, label and stars. A click loads the
 * level through MainMenu only when it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
{
  public int levelID;
  public bool unlocked;
  public Sprite unlockImage;
  public Sprite lockImage;
  public bool useStars;
  public Image[] stars;
  public Sprite empty;
  public Sprite fill;

  Text levelLabel;

  void Start()
  {
    GetComponent<Button>().onClick.AddListener(() => OnClick());
    levelLabel = GetComponentInChildren<Text>();
    GetLevelInfo();
  }

  void GetLevelInfo()
  {
    // IDs of 1 or less count as unlocked without asking LevelsInfo.
    if (levelID > 1)
    {
      unlocked = LevelsInfo.GetStatus(levelID);
    }
    else
    {
      unlocked = true;
    }
    levelLabel.text = levelID.ToString();
    if (unlocked)
    {
      levelLabel.enabled = true;
    }
    else
    {
      levelLabel.enabled = false;
    }

    if (useStars && unlocked)
    {
      int progress = LevelsInfo.GetProgress(levelID);

      // Exactly three stars are indexed, so stars must hold at least three images.
      for (int i = 0; i < 3; i++)
      {
        stars[i].sprite = i < progress ? fill : empty;
      }
    }
    else
    {
      foreach (var star in stars)
        star.enabled = false;
    }

    GetComponent<Image>().sprite = unlocked ? unlockImage : lockImage;

  }

  void OnClick()
  {
    if (unlocked)
    {
      MainMenu.Instance.LoadLevel(levelID);
    }
  }
}
