/*
 * Runs the in-level menu: it switches between the game, pause and end panels and freezes time
 * while paused or finished. Awake publishes the instance through Instance so other scripts can
 * call it. The OnEnd overloads store score and progress and start WaitForEndGame, which reads them
 * after endDelay, then unlocks the next level and saves star progress through LevelsInfo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
  public static GameMenu Instance;

  public enum State
  {
    Normal, Pause, Complete
  }
  public GameObject gamePanel;
  public GameObject pausePanel;
  public GameObject endPanel;
  public GameObject userPanel;
  public Text finalLabel;
  public GameObject starsContainer;
  public GameObject nextLevelButton;
  public Image[] stars;
  public Sprite empty;
  public Sprite fill;
  public Text scoresLabel;

  private int scores;
  private int progress;

  public GameObject ActivateMine;
  public GameObject PlaceMine;
  public GameObject PlaceBomb;

  public State state;
  public string winMessage = "Complete";
  public string lostMessage = "Complete";
  public float endDelay = 3f;

  /// <summary>
  /// Time scale in force when paused, put back by OnBack so play resumes at its earlier speed.
  /// </summary>
  float tScale = 1;
  bool ending;

  void Awake()
  {
    Instance = this;
  }

  void Start()
  {
   // Time scale carries over scene loads, so a level restarted or left from the pause or end
   // screen would otherwise start frozen at zero.
   Time.timeScale = 1;
  }

  bool isLastLevel {
    get {
      // True when the current level number equals LevelsCount; then no next level is offered or
      // unlocked.
      return LevelsInfo.GetCurrentLevel() == LevelsInfo.LevelsCount;
    }
  }

  public void OnPause()
  {
    tScale = Time.timeScale;
    Time.timeScale = 0.0f;
    gamePanel.SetActive(false);
    pausePanel.SetActive(true);
    userPanel.SetActive(false);
    state = State.Pause;
    MApplication.instance.pause = true;
  }

  public void OnBack()
  {
    Time.timeScale = tScale;
    gamePanel.SetActive(true);
    pausePanel.SetActive(false);
    userPanel.SetActive(true);
    state = State.Normal;
    MApplication.instance.pause = false;
  }

  public void OnRestart()
  {
    LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel());
  }

  public void OnNextLevel()
  {    
    if (!isLastLevel)  {
        LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel() + 1);
    }
  }

  public void OnMenu()
  {
    LevelsInfo.LoadLevel(0);
  }

  public void OnEnd(bool won)
  {
    // A time-out or a death calls this every frame until the end screen shows; only the first
    // call starts the end.
    if (ending) return;
    ending = true;
    StartCoroutine(WaitForEndGame(won));
    // The coroutine reads scores only after its delay, so setting it after the start still counts;
    // the negative value hides the score row.
    scores = -1;
  }
  public void OnEnd(int scores)
  {
    StartCoroutine(WaitForEndGame(true));
    this.scores = scores;
  }
  public void OnEnd(int scores, int progress)
  {
    StartCoroutine(WaitForEndGame(true));
    this.scores = scores;
    this.progress = progress;
  }
  IEnumerator WaitForEndGame(bool won)
  {
    // WaitForSeconds counts scaled time, so pausing during the delay holds the end screen back.
    yield return new WaitForSeconds(endDelay);
    state = State.Complete;
    gamePanel.SetActive(false);
    pausePanel.SetActive(false);
    userPanel.SetActive(false);
    endPanel.SetActive(true);
    nextLevelButton.SetActive(!isLastLevel && won);
    starsContainer.SetActive(LevelsInfo.UseStars && won);
    finalLabel.text = won ? winMessage : lostMessage;
    scoresLabel.text = scores.ToString();
    if (scores < 0)
    {
      scoresLabel.transform.parent.gameObject.SetActive(false);
    }
    else
    {
      scoresLabel.transform.parent.gameObject.SetActive(true);
    }
    Time.timeScale = 0.0f;
    if (AdsManager.Instance != null)
    {
      AdsManager.Instance.ShowInterestial();
    }

    if (won)
    {
      // activate next level
      if (!isLastLevel)
      {
        LevelsInfo.SetStatus(LevelsInfo.GetCurrentLevel() + 1, true);
      }

      if (LevelsInfo.UseStars)
      {
        int n = stars.Length;
        for (int i = 0; i < n; i++)
        {
          // Stars below progress are filled: with progress 2 and three images, the first two are
          // filled and the third empty.
          stars[i].sprite = i < progress ? fill : empty;
        }

        // The clamp keeps the saved count between zero and the number of star images.
        LevelsInfo.SetProgress(LevelsInfo.GetCurrentLevel(),
          Mathf.Clamp(progress, 0, stars.Length));
      }
    }
  }

}
