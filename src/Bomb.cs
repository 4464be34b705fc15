using System.Linq;
using UnityEngine;

/// <summary>
/// Drives one bomb or mine. Grid cells are 10 world units apart, and Level.Tiles is indexed [X +
/// 12, Y + 7], so X runs from -12 to 12 and Y from -7 to 7.
/// </summary>
public class Bomb : MonoBehaviour
{
    public Game Game;
	public Explosion ExplosionPrefab;

    public struct CoordOffset
    {
        public int X;
        public int Y;
    }

    public enum Orientation
    {
        Up, Down, Left, Right
    }

	// Use this for initialization
	void Start () {
        currentExpOffset = -1;
	}

    private bool _upExpBlocked;
    private bool _downExpBlocked;
    private bool _leftExpBlocked;
    private bool _rightExpBlocked;
    /// <summary>
    /// Index of the last ring already processed. Start sets it to -1 so that ring 0 fires first.
    /// </summary>
    private int currentExpOffset;

    public float ExpTime { get; set; }
    /// <summary>
    /// Данная бомба находится на координатах X
    /// </summary>
    public int X { get; set; }
    /// <summary>
    /// Данная бомба находится на координатах Y
    /// </summary>
    public int Y { get; set; }
    /// <summary>
    /// Самая обычная бомба либо мина
    /// </summary>
    public bool Mine { get; set; }
    /// <summary>
    /// Активирована ли мина
    /// </summary>
    public bool Activated { get; set; }


    private void RevealBonus(int x, int y)
    {
        var bonus = Game.Bonuses.FirstOrDefault(q => q.X == x && q.Y == y);
        if (bonus != null)
        {
            bonus.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Returns once the character is dead, so later rings of the same blast neither spawn effects
    /// nor take lives.
    /// </summary>
    private void BombProcessing(SingleTile tile, Orientation pos)
    {
        if (Game.Character.Dead)
            return;

        switch (tile.Type)
        {
            //Если блок свободен - ничего не поделаешь
            case TileType.Free:
                Explosion exp = Instantiate(ExplosionPrefab);
                exp.transform.parent = GameObject.Find("PlayField").transform;
                exp.transform.localPosition = new Vector3(tile.X * 10 , tile.Y * 10, -0.1f);
                exp.transform.localScale = new Vector3(10.98f, 10.98f);
                //Задаём этому объекту тег "Explosion"
                exp.tag = "Explosion";

                //Если на данному объекту попал герой - игрок лишается жизни
                if (!Game.Character.Invulnerable && !Game.Character.Shield && Game.Character.x == tile.X && Game.Character.y == tile.Y)
                {
                    Game.Character.Lives--;
                    Game.UpdateLives();

                    if (Game.Character.Lives == 0)
                        Game.Character.CharacterDie();
                    else
                    {
                        // Setting this on a hit stops the other directions of the same ring from
                        // taking more lives. At offset 0 all four directions reach the bomb's own
                        // tile.
                        Game.Character.Invulnerable = true;
                        // The two-second window also covers the following rings, which arrive 0.2
                        // s apart.
                        Game.Character.InvulnerabilityEnd = Time.time + 2f; // 2 секунды думаю имунитет должен работать
                        Game.Character.anim.runtimeAnimatorController = Instantiate(Game.Character.InvCharacterController);
                    }
                }
                break;
            //Если камень - взрыв останавливается
            case TileType.Stone:
                switch (pos)
                {
                    case Orientation.Down:
                        _downExpBlocked = true;
                        break;
                    case Orientation.Left:
                        _leftExpBlocked = true;
                        break;
                    case Orientation.Right:
                        _rightExpBlocked = true;
                        break;
                    case Orientation.Up:
                        _upExpBlocked = true;
                        break;              
                }
                break;
            //Если дерево - оно уничтожается, однако под ним были бонусы, нужно их вывести на экран
            case TileType.Wood:
                Explosion expl = Instantiate(ExplosionPrefab);
                expl.transform.parent = GameObject.Find("PlayField").transform;
                expl.transform.localPosition = new Vector3(tile.X * 10, tile.Y * 10);
                expl.transform.localScale = new Vector3(10.98f, 10.98f);

                // The lookup depends on wood objects being named exactly this way. Find returns
                // null for any other name.
                Destroy(GameObject.Find("Wood X = " + tile.X + " Y = " + tile.Y));
                Game.CreateTile(TileType.Free, tile.X, tile.Y);
                // Level.Tiles is updated as well, so later rings and MoveValidity treat the cell
                // as free.
                Game.Level.Tiles[tile.X+12, tile.Y+7].Type = TileType.Free;

                // Bonuses under wood stay hidden until their renderer is enabled here. Only the
                // first bonus on the cell is shown.
                RevealBonus(tile.X, tile.Y);
                break;
        }
    }

    /// <summary>
    /// Processes ring offset in all four directions. An index above 14 for Y, above 24 for X, or
    /// below 0 lies off the grid and only marks that direction blocked. A blocked direction is
    /// skipped for the later rings.
    /// </summary>
    public void BombExplosion(int offset)
    {
        // The sound plays only with the first ring.
        if (offset == 0)
        {
            Debug.Log("Bomb sound");
            Game.BoomSound.PlayOneShot(Game.BoomSound.clip);
        }

        if (Y+offset+7 > 14)
            _upExpBlocked = true;
        else if (!_upExpBlocked)
        {
            var tile = Game.Level.Tiles[X + 12, Y + offset + 7];
            BombProcessing(tile, Orientation.Up);
        }
            

        if (Y - offset + 7 < 0)
            _downExpBlocked = true;
        else if (!_downExpBlocked)
        {
            var tile = Game.Level.Tiles[X + 12, Y - offset + 7];
            BombProcessing(tile, Orientation.Down);
        }

        if (X - offset + 12 < 0)
            _leftExpBlocked = true;
        else if (!_leftExpBlocked)
        {
            var tile = Game.Level.Tiles[X - offset + 12, Y + 7];
            BombProcessing(tile, Orientation.Left);
        }

        if (X + offset + 12 > 24)
            _rightExpBlocked = true;
        else if (!_rightExpBlocked)
        {
            var tile = Game.Level.Tiles[X + offset + 12, Y + 7];
            BombProcessing(tile, Orientation.Right);
        }  
    }

    /// <summary>
    /// Fires at most one ring per call, the one after the last fired, once it is due. Ring n is due
    /// at ExpTime + 0.2 * n seconds. With Power 2, rings fire at 0, 0.2 and 0.4 s, and the object
    /// is destroyed after ring 2.
    /// </summary>
    void Explosion(bool bomb)
    {


        for (int offset = Game.Character.Power; offset > -1; offset--)
        {
            if (Time.time > ExpTime + 0.2f*offset && offset == currentExpOffset + 1)
            {
                BombExplosion(offset);

                if (offset == Game.Character.Power)
                {
                    // Only bombs free a slot and re-enable the bomb button. Mines leave
                    // BombsPlaced unchanged.
                    if (bomb)
                    {
                        Game.BombsPlaced--;
                        Game.Menu.PlaceBomb.SetActive(true);
                    }
                    Destroy(gameObject);
                }

                currentExpOffset++;

                break;
            }
        } 
    }



    void Update () {
        
        if (!Game.Character.Dead)
        {
            // A mine waits until Activated, while a plain bomb is checked every frame against
            // ExpTime.
            if (Mine)
            {
                if(Activated)
                    Explosion(false);
            }
            else{
                Explosion(true);
             }
        }
    }
}
