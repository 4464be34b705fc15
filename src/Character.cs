using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Holds the player's cell position and stats. x and y are cell coordinates, and the visible
/// Persona lags behind, moved toward x * 10, y * 10 in FixedUpdate.
/// </summary>
public class Character : MonoBehaviour
{
    //Для смены анимации
    private readonly int _dieHash = Animator.StringToHash("Die");

    public bool Dead;
    private float _deathTime;
    public GameObject Persona;
    [XmlIgnore]
    public Game Game;
    private float _speedMultiplier = 10f;
    public Animator anim;

    //Для смены анимации
    private readonly int _goDownHash = Animator.StringToHash("GoDown");
    private readonly int _goUpHash = Animator.StringToHash("GoUp");
    private readonly int _goLeftHash = Animator.StringToHash("GoLeft");
    private readonly int _goRightHash = Animator.StringToHash("GoRight");

    public RuntimeAnimatorController CharacterController;
    public RuntimeAnimatorController InvCharacterController;

    public Character()
    {
        x = 0;
        y = 0;
    }

    /// <summary>
    /// Персонаж находится на координатах X
    /// </summary>
    public int x { get; set; }
    /// <summary>
    /// Персонаж находится на координатах Y
    /// </summary>
    public int y { get; set; }
    /// <summary>
    /// Ссылка на уровень, внутри которого бегает персонаж
    /// </summary>
    [XmlIgnore]
    public LevelMap Labyrinth { get; set; }
    /// <summary>
    /// Количество очков, набранных персонажем
    /// </summary>
    public int Score { get; set; }
    /// <summary>
    /// Кол-во жизней
    /// </summary>
    public int Lives { get; set; }
    /// <summary>
    /// Лимит установленных бомб
    /// </summary>
    public int BombLimit { get; set; }
    /// <summary>
    /// Кол-во установленных мин
    /// </summary>
    public int MinesCount { get; set; }
    /// <summary>
    /// Сила взрыва бомбы
    /// </summary>
    public int Power { get; set; }
    /// <summary>
    /// Имеется-ли у персонажа щит(защита от взрыва)
    /// </summary>
    public bool Shield { get; set; }
    /// <summary>
    /// Скорость перемещения персонажа
    /// </summary>
    public int Speed { get; set; }
    /// <summary>
    /// Неуязвим-ли персонаж, применяется при смерти, во избежании того, что жизнь буддет отниматься несколько раз
    /// </summary>
    public bool Invulnerable { get; set; }
    /// <summary>
    /// The Time.time at which invulnerability expires. Update checks it every frame.
    /// </summary>
    public float InvulnerabilityEnd { get; set; }

    //Функиця смерти персонажа
    public void CharacterDie()
    {
        anim.SetTrigger(_dieHash);
        Dead = true;
        // The game end waits one second so the Die animation can play.
        _deathTime = Time.time + 1f;
    }

    //Движение внутри игрового поля
    private bool MoveValidity(int x, int y)
    {
        if (x < 13 && x > -13 && y < 8 && y > -8)
        {
            var tile = Game.Level.Tiles[x+12, y+7];
            if (tile.Type == TileType.Free)
                return true;
            return false;      
        }
        return false;
    }

    //Движения в игре по направлениям
    public void GoUp()
    {
        if (MoveValidity(Game.Character.x, Game.Character.y + 1))
        {
            Game.Character.y++;
            anim.SetTrigger(_goUpHash);
            Game.CameraMove.CamUpdatePos();
        }
    }

    public void GoLeft()
    {
        if (MoveValidity(Game.Character.x - 1, Game.Character.y))
        {
            Game.Character.x--;
            anim.SetTrigger(_goLeftHash);
            Game.CameraMove.CamUpdatePos();
        }
    }

    public void GoRight()
    {
        if (MoveValidity(Game.Character.x + 1, Game.Character.y))
        {
            Game.Character.x++;
            anim.SetTrigger(_goRightHash);
            Game.CameraMove.CamUpdatePos();
        }
    }

    public void GoDown()
    {
        if (MoveValidity(Game.Character.x, Game.Character.y - 1))
        {
            Game.Character.y--;
            anim.SetTrigger(_goDownHash);
            Game.CameraMove.CamUpdatePos();
        }
    }

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        
        // Starting stats. UpdateLives runs after Lives is set so the display shows 3.
        Shield = false;
        BombLimit = 1;
        MinesCount = 0;
        Speed = 1;
        Lives = 3;
        Power = 1;

        Game.UpdateLives();
    }
    

    // Update is called once per frame
    void Update()
    {
        //Проверка окончания действия неуязвимости
        if (Invulnerable && Time.time > InvulnerabilityEnd)
        {
            // Restoring the normal controller and re-enabling the renderer undoes the invulnerable
            // look that Bomb sets on a hit.
            Invulnerable = false;
            anim.runtimeAnimatorController = Instantiate(CharacterController);
            GetComponent<SpriteRenderer>().enabled = true;
        }
        //Если Герой умер, по истечении времени умиранмия плююссс анимации уходят в гору, происходит проверка, чтоб не срабатывало в конце уровня
        if (Dead && Time.time > _deathTime && Game.Menu.state != GameMenu.State.Complete)
        {
            Game.Menu.OnEnd(false);
        }
    }

    /// <summary>
    /// Moves at 100 * Speed units per second, X first, and snaps once the rest fits in one step.
    /// With a 0.02 s fixed step and Speed 1 that is 2 units per tick, so one cell takes 5 ticks.
    /// Speed 2 halves that.
    /// </summary>
    void FixedUpdate()
    {
        float charX = x * 10 - Persona.transform.localPosition.x;
        float charY = y * 10 - Persona.transform.localPosition.y;

        if (charX > 0)
        {
            if (charX <= 10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
                Persona.transform.Translate(new Vector3(charX, 0));
            else
                Persona.transform.Translate(new Vector3(10, 0) * Time.fixedDeltaTime * _speedMultiplier * Speed);
        }
        else if (charX < 0)
        {
            if (charX >= -10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
                Persona.transform.Translate(new Vector3(charX, 0));
            else
                Persona.transform.Translate(new Vector3(-10, 0) * Time.fixedDeltaTime * _speedMultiplier * Speed);
        }
        else if (charY < 0)
        {
            if (charY >= -10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
                Persona.transform.Translate(new Vector3(0, charY));
            else
                Persona.transform.Translate(new Vector3(0, -10) * Time.fixedDeltaTime * _speedMultiplier * Speed);
        }
        else if (charY > 0)
        {
            if (charY <= 10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
                Persona.transform.Translate(new Vector3(0, charY));
            else
                Persona.transform.Translate(new Vector3(0, 10) * Time.fixedDeltaTime * _speedMultiplier * Speed);
        }
    }
}
