/*
 * Applies a pickup lying on a grid cell. When a collider tagged Character enters its trigger, the
 * bonus changes the shared Game.Character, plays a sound and updates the menu or lives display,
 * and an Exit bonus ends the level as a win. The object then destroys itself.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public Game Game;

    /// <summary>
    /// Stores the bonus kind and its cell; Bomb.RevealBonus finds a bonus by matching these X and Y
    /// against the coordinates of a wooden tile it has just destroyed.
    /// </summary>
    public Bonus(BonusType type, int x, int y)
    {
        X = x;
        Y = y;
        Type = type;
    }

    /// <summary>
    /// Бонус может быть следующих типов: добавить жизнь, добавить бомбу, добавить силу, щит, скорость, выход, 
    /// контроль над бомбами(установка мин)
    /// </summary>
    public BonusType Type { get; set; }
    /// <summary>
    /// Бонус находится на координатах X
    /// </summary>
    public int X { get; set; }
    /// <summary>
    /// Бонус находится на координатах Y
    /// </summary>
    public int Y { get; set; }

    //Если герой проходит через бонус - он получает его, если бонус - выход - уровень закончен
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only the character's collider triggers an effect; other colliders skip the switch but
        // still reach the Destroy below.
        if (other.gameObject.tag == "Character")
	    {
	        switch (Type)
            {
	            // Each Control pickup adds one mine and shows the place-mine button again.
	            case BonusType.Control:
                {
                    Game.Character.MinesCount++;
                    Game.Menu.PlaceMine.SetActive(true);
                    Game.BonusSound.PlayOneShot(Game.BonusSound.clip);
                    break;
                }
	            // Raising the limit also shows the place-bomb button again, since it may have been
	            // hidden when the old limit was reached.
	            case BonusType.BombLimit:
                {
                    Game.Character.BombLimit++;
                    Game.Menu.PlaceBomb.SetActive(true);
                    Game.BonusSound.PlayOneShot(Game.BonusSound.clip);
                    break;
                }
                case BonusType.ExtraLife:
                    {
                        Game.BonusSound.PlayOneShot(Game.BonusSound.clip);
                        // Lives are capped at 6: with 5 the pickup gives 6, and at 6 nothing
                        // changes, though the sound has already played.
                        if (Game.Character.Lives < 6)
                        {
                            Game.Character.Lives++;
                            Game.UpdateLives();
                        }
                        break;
                    }
                case BonusType.Power:
                    {
                        Game.BonusSound.PlayOneShot(Game.BonusSound.clip);
                        Game.Character.Power++;

                        Debug.Log("Power = " + Game.Character.Power.ToString());

                        break;
                    }
                case BonusType.Shield:
                    {
                        Game.BonusSound.PlayOneShot(Game.BonusSound.clip);
                        Game.Character.Shield = true;
                        break;
                    }
                case BonusType.Speed:
                    {
                        Game.BonusSound.PlayOneShot(Game.BonusSound.clip);
                        Game.Character.Speed++;
                        break;
                    }
                case BonusType.Exit:
                    {
                        Game.HoleSound.PlayOneShot(Game.HoleSound.clip);
                        // Skipping OnEnd when the menu is already Complete keeps a second touch of
                        // the exit from ending the level twice.
                        if (Game.Menu.state != GameMenu.State.Complete)
                        {
                            Game.Menu.OnEnd(true);                 
                        }
                        break;
                    }
            }
	    }

        // The bonus is removed after any trigger entry, whatever the type.
        Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
