/*
 * Builds and runs one level. Start copies the volume settings, maps each tile, bonus and enemy
 * kind to its prefab, loads a LevelMap for LevelNumber and instantiates tiles, hidden bonuses and
 * enemies under the "PlayField" object at ten units per grid cell. The bomb and mine button
 * handlers spawn Bomb objects at the character's cell and toggle the menu buttons. Update shows
 * the countdown and calls Menu.OnEnd(false) once the level time runs out. The prefab dictionaries
 * are filled in Start, so the Create methods depend on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public LevelMap Level;
    public int LevelNumber;
    public GameObject Free;
    public GameObject Stone;
    public GameObject Wood;
	public Bonus Control;
    public Bonus BombLimit;
    public Bonus Power;
    public Bonus Shield;
	public Bonus ExtraLife;
    public Bonus Speed;
    public Bonus Exit;
    public Enemy WhiteSkeleton;
    public Enemy GoldSkeleton;
    public Enemy RedSkeleton;
    public RuntimeAnimatorController WhiteSkeletonController;
    public RuntimeAnimatorController GoldSkeletonController;
    public RuntimeAnimatorController RedSkeletonController;
    public GameObject BlastedEnemy;
    public Text time;
    public Text ReadyLabel;
    public Text GoLabel;
    private float startRoundTime;
    private static float afterStart;
    private static float afterStartTime;

    /// <summary>
    /// Filled in Start; a kind with no entry makes the matching Create method throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<TileType, GameObject> _tileOnScreenDictionary;
    private Dictionary<BonusType, Bonus> _bonusOnScreenDictionary;
    private Dictionary<EnemyType, Enemy> _enemyOnScreenDictionary;

    public GameMenu Menu;
    public Character Character;
    public List<Enemy> Enemies;
    public List<Bonus> Bonuses;
    public int BombsPlaced;
    public CameraMove CameraMove;
    public float startTime;
    public Bomb BombPrefab;
    public Explosion ExplosionPrefab;
    public Image Live1;
    public Image Live2;
    public Image Live3;
    public Image Live4;
    public Image Live5;
    public Image Live6;
    public AudioSource BoomSound;
    public AudioSource HoleSound;
    public AudioSource BonusSound;
    public AudioSource Music;
    private static bool roundStarted;

    private static float roundTime = 0;
   
    private void Generate()
    {
        // Covers i from -12 to 12 and j from -7 to 7, a 25 by 15 grid; adding 12 and 7 turns these
        // into array indices 0..24 and 0..14, while placement uses each tile's own X and Y.
        for (var i = -12; i < 13; i++)
            for (var j = -7; j < 8; j++)
            {
                var tile = Level.Tiles[i + 12, j + 7];
                CreateTile(tile.Type, tile.X, tile.Y);
            }


        // Only Bonuses is recreated here; enemies are appended to whatever Enemies list is already
        // assigned.
        Bonuses = new List<Bonus>();
        
        foreach (var bonusData in Level.Bonuses)
        {
            CreateBonus(bonusData.Type, bonusData.X, bonusData.Y);
        }

       
        foreach (var enemyData in Level.EnemiesData)
        {
            CreateEnemy(enemyData.Type, enemyData.X, enemyData.Y, enemyData.Waypoints);
        }
    }

    public void CreateEnemy(EnemyType type, int x, int y, List<Waypoint> waypoints)
    {
        var enemyObject = Instantiate(_enemyOnScreenDictionary[type]);
        enemyObject.transform.parent = GameObject.Find("PlayField").transform;
        // Grid cell times 10 gives the local position, so x 3, y -2 lands at (30, -20); z -0.1
        // puts the enemy in front of the tiles at z 0.
        enemyObject.transform.localPosition = new Vector3(x * 10, y * 10, -0.1f);
        enemyObject.transform.localScale = new Vector3(10, 10);
        enemyObject.name = type.ToString() + " X = " + x + " Y = " + y;
        enemyObject.Game = this;
        enemyObject.Type = type;
        enemyObject.X = x;
        enemyObject.Y = y;
        // A new list, so adding to or removing from the enemy's waypoints leaves the level data's
        // list unchanged.
        enemyObject.Waypoints = new List<Waypoint>();
        foreach (var w in waypoints)
            enemyObject.Waypoints.Add(w);
        Enemies.Add(enemyObject);
    }

    public void CreateBonus(BonusType type, int x, int y)
    {
        var bonusObject = Instantiate(_bonusOnScreenDictionary[type]);
        bonusObject.transform.parent = GameObject.Find("PlayField").transform;
        bonusObject.transform.localPosition = new Vector3(x * 10, y * 10, -0.1f);
        bonusObject.transform.localScale = new Vector3(10, 10);
        bonusObject.name = type.ToString() + " X = " + x + " Y = " + y;
        bonusObject.Game = this;
        bonusObject.Type = type;
        bonusObject.X = x;
        bonusObject.Y = y;

        // Bonuses are created with their sprite renderer off, so they are not drawn when the level
        // starts.
        bonusObject.GetComponent<SpriteRenderer>().enabled = false;
        Bonuses.Add(bonusObject);
    }

    public void CreateTile(TileType type, int x, int y)
    {
        var TileObject = Instantiate(_tileOnScreenDictionary[type]);
        TileObject.transform.parent = GameObject.Find("PlayField").transform;
        TileObject.transform.localPosition = new Vector3(x * 10, y * 10);
        // A scale of 10.98 against a spacing of 10 makes neighbouring tiles overlap slightly.
        TileObject.transform.localScale = new Vector3(10.98f, 10.98f);
        TileObject.name = type.ToString() + " X = " + x + " Y = " + y;
    }

     /// <summary>
     /// Shared by BombClick and MineClick; places the bomb on the character's current cell and
     /// links it back to this Game.
     /// </summary>
     private Bomb BombPlace()
        {
            var BombObject = Instantiate(BombPrefab);
            BombObject.transform.parent = GameObject.Find("PlayField").transform;
            BombObject.transform.localPosition = new Vector3(Character.x * 10, Character.y * 10);
            BombObject.transform.localScale = new Vector3(10.98f, 10.98f);
            BombObject.ExplosionPrefab = ExplosionPrefab;
            BombObject.X = Character.x;
            BombObject.Y = Character.y;
            BombObject.Game = this;

            return BombObject;
        }

        public void BombClick()
        {
            var BombObject = BombPlace();
            // Bomb explodes two seconds after placement, judged by ExpTime.
            BombObject.ExpTime = Time.time + 2;
            BombObject.Mine = false;

            BombObject.name = "SimpleBomb";
            
            BombsPlaced++;
            // Equality test: with a limit of 2, the second bomb hides the button; nothing here
            // lowers BombsPlaced.
            if (BombsPlaced== Character.BombLimit)
                Menu.PlaceBomb.SetActive(false);
        }

        public void MineClick()
        {
            var BombObject = BombPlace();
            // No ExpTime is set here; the mine waits until ActivateMine gives it one.
            BombObject.Mine = true;
            BombObject.Activated = false;
            BombObject.name = "Mine";
            // Hiding PlaceMine until activation keeps at most one unactivated mine from these
            // buttons.
            Menu.PlaceMine.SetActive(false);
            Menu.ActivateMine.SetActive(true);
            Character.MinesCount--;
        }

        public void ActivateMine()
        {
            // Looks the mine up by the name given in MineClick; GameObject.Find returns the first
            // active object with that name.
            var MineObject = GameObject.Find("Mine").GetComponent<Bomb>();
            // An ExpTime of the current time makes the mine due to explode at once.
            MineObject.ExpTime = Time.time;
            MineObject.Activated = true;
            if (Character.MinesCount > 0)
                Menu.PlaceMine.SetActive(true);
            Menu.ActivateMine.SetActive(false);
        }

    /// <summary>
    /// Hides all six icons, then shows the first Lives of them: 3 lives shows Live1 to Live3, and
    /// anything above 6 shows all six.
    /// </summary>
    public void UpdateLives()
    {
        Live1.enabled = false;
        Live2.enabled = false;
        Live3.enabled = false;
        Live4.enabled = false;
        Live5.enabled = false;
        Live6.enabled = false;

        if (Character.Lives > 0) Live1.enabled = true;
        if (Character.Lives > 1) Live2.enabled = true;
        if (Character.Lives > 2) Live3.enabled = true;
        if (Character.Lives > 3) Live4.enabled = true;
        if (Character.Lives > 4) Live5.enabled = true;
        if (Character.Lives > 5) Live6.enabled = true;
    }

    private void Start ()
    {
        // Copies the volume values from MMusic and MSound onto this scene's audio sources.
        Music.volume = MMusic.volume;
        BoomSound.volume = MSound.volume;
        HoleSound.volume = MSound.volume;
        BonusSound.volume = MSound.volume;

        // Both mine buttons start hidden.
        Menu.PlaceMine.SetActive(false);
        Menu.ActivateMine.SetActive(false); 
        _tileOnScreenDictionary = new Dictionary<TileType, GameObject>
		{
            { TileType.Free, Free },
            { TileType.Stone, Stone },
            { TileType.Wood, Wood }
        };

        _bonusOnScreenDictionary = new Dictionary<BonusType, Bonus>
		{
			{BonusType.BombLimit, BombLimit},
			{BonusType.Control, Control},
			{BonusType.ExtraLife, ExtraLife},
			{BonusType.Power, Power},
			{BonusType.Shield, Shield},
			{BonusType.Speed, Speed},
			{BonusType.Exit, Exit}
		};

        _enemyOnScreenDictionary = new Dictionary<EnemyType, Enemy>
        {
            { EnemyType.WhiteSkeleton, WhiteSkeleton },
            { EnemyType.GoldSkeleton, GoldSkeleton },
            { EnemyType.RedSkeleton, RedSkeleton }
        };


        // Level and the dictionaries must both be ready before Generate runs.
        Level = new LevelMap(LevelNumber);
        Generate();

        // The countdown starts after generation, so the time spent building the level is not
        // counted.
        startTime = Time.time;
    }

    void Update()
    {
        // Remaining time is Level.time minus elapsed; with 180 and 65.4 elapsed, 114 whole seconds
        // shows as "1:54", and 65 as "1:05".
        time.text = (int)(Level.time - (Time.time - startTime)) / 60 + ":" + ((int)(Level.time - (Time.time - startTime)) % 60).ToString("00");
        // The Complete check stops the timer from ending an already completed level as a loss.
        if ((Time.time - startTime >= Level.time) && (Menu.state != GameMenu.State.Complete))
            Menu.OnEnd(false);        
    }
}
