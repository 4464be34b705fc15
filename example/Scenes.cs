using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene's objects as its scene file would, scene 0 the main menu and
/// scenes 1 to LevelsCount the levels. Art and sound are blank placeholders with names; buttons
/// are named after the commands that click them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register(0, MainMenuScene);
        for (int level = 1; level <= LevelsInfo.LevelsCount; level++)
        {
            int number = level;
            SceneManager.Register(number, () => LevelScene(number));
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.parent = parent.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    static GameObject MakeButton(string name, GameObject panel, Action click)
    {
        var button = Make(name, panel);
        button.AddComponent<Image>();
        button.AddComponent<Button>().onClick.AddListener(click);
        return button;
    }

    static Image[] Stars(GameObject parent)
    {
        var stars = new Image[3];
        for (int i = 0; i < stars.Length; i++)
            stars[i] = Make("Star " + (i + 1), parent).AddComponent<Image>();
        return stars;
    }

    static void MainMenuScene()
    {
        Make("MainMenu").AddComponent<MainMenu>();
        Sprite open = Named<Sprite>("LevelOpen"), locked = Named<Sprite>("LevelLocked");
        Sprite empty = Named<Sprite>("StarEmpty"), fill = Named<Sprite>("StarFill");
        for (int n = 1; n <= LevelsInfo.LevelsCount; n++)
        {
            var button = Make("level " + n);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Make("Label", button).AddComponent<Text>();
            var level = button.AddComponent<Level>();
            level.levelID = n;
            level.unlockImage = open;
            level.lockImage = locked;
            level.useStars = LevelsInfo.UseStars;
            level.stars = Stars(button);
            level.empty = empty;
            level.fill = fill;
        }
    }

    /// <summary>An inactive object with a blank sprite, cloned by the game.</summary>
    static GameObject Prefab(string name)
    {
        var prefab = Make(name, null, false);
        prefab.AddComponent<SpriteRenderer>().sprite = Named<Sprite>(name);
        return prefab;
    }

    /// <summary>A trigger of 0.8 of a cell; a body makes it touch objects without one.</summary>
    static void Collider(GameObject gameObject, bool body)
    {
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        if (body)
            gameObject.AddComponent<Rigidbody2D>();
    }

    static Bonus BonusPrefab(BonusType type)
    {
        var prefab = Prefab(type.ToString());
        Collider(prefab, false);
        return prefab.AddComponent<Bonus>();
    }

    static Enemy EnemyPrefab(EnemyType type)
    {
        var prefab = Prefab(type.ToString());
        prefab.AddComponent<Animator>();
        Collider(prefab, true);
        var enemy = prefab.AddComponent<Enemy>();
        enemy.Persona = prefab;
        return enemy;
    }

    static AudioSource Sound(string name)
    {
        var source = Make(name).AddComponent<AudioSource>();
        source.clip = Named<AudioClip>(name);
        return source;
    }

    static void LevelScene(int number)
    {
        var playField = Make("PlayField");
        var game = Make("Game").AddComponent<Game>();
        game.LevelNumber = number;
        game.Enemies = new List<Enemy>();
        game.Free = Prefab("Free");
        game.Stone = Prefab("Stone");
        game.Wood = Prefab("Wood");
        game.Control = BonusPrefab(BonusType.Control);
        game.BombLimit = BonusPrefab(BonusType.BombLimit);
        game.Power = BonusPrefab(BonusType.Power);
        game.Shield = BonusPrefab(BonusType.Shield);
        game.ExtraLife = BonusPrefab(BonusType.ExtraLife);
        game.Speed = BonusPrefab(BonusType.Speed);
        game.Exit = BonusPrefab(BonusType.Exit);
        game.WhiteSkeleton = EnemyPrefab(EnemyType.WhiteSkeleton);
        game.GoldSkeleton = EnemyPrefab(EnemyType.GoldSkeleton);
        game.RedSkeleton = EnemyPrefab(EnemyType.RedSkeleton);
        game.WhiteSkeletonController = Named<RuntimeAnimatorController>("WhiteSkeleton");
        game.GoldSkeletonController = Named<RuntimeAnimatorController>("GoldSkeleton");
        game.RedSkeletonController = Named<RuntimeAnimatorController>("RedSkeleton");
        game.BlastedEnemy = Prefab("BlastedEnemy");
        game.BombPrefab = Prefab("Bomb").AddComponent<Bomb>();
        var explosion = Prefab("Explosion");
        var clip = new AnimationClip { name = "Explosion" };
        clip.events = new[] { new AnimationEvent { functionName = "AnimationEnd", time = 0.5f } };
        explosion.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(clip);
        Collider(explosion, false);
        game.ExplosionPrefab = explosion.AddComponent<Explosion>();

        var hero = Make("Hero", playField);
        hero.tag = "Character";
        hero.transform.localScale = new Vector3(10, 10, 1);
        hero.AddComponent<SpriteRenderer>().sprite = Named<Sprite>("Hero");
        var animator = hero.AddComponent<Animator>();
        Collider(hero, true);
        var character = hero.AddComponent<Character>();
        character.Persona = hero;
        character.Game = game;
        character.CharacterController = Named<RuntimeAnimatorController>("Hero");
        character.InvCharacterController = Named<RuntimeAnimatorController>("InvulnerableHero");
        animator.runtimeAnimatorController = character.CharacterController;
        game.Character = character;

        var camera = Make("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        game.CameraMove = camera.AddComponent<CameraMove>();
        game.CameraMove.Game = game;
        game.CameraMove.Camera = camera;

        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<GameMenu>();
        game.Menu = menu;
        menu.gamePanel = Make("GamePanel", canvas);
        MakeButton("up", menu.gamePanel, character.GoUp);
        MakeButton("down", menu.gamePanel, character.GoDown);
        MakeButton("left", menu.gamePanel, character.GoLeft);
        MakeButton("right", menu.gamePanel, character.GoRight);
        menu.PlaceBomb = MakeButton("bomb", menu.gamePanel, game.BombClick);
        menu.PlaceMine = MakeButton("mine", menu.gamePanel, game.MineClick);
        menu.ActivateMine = MakeButton("activate", menu.gamePanel, game.ActivateMine);
        MakeButton("pause", menu.gamePanel, menu.OnPause);
        menu.pausePanel = Make("PausePanel", canvas, false);
        MakeButton("back", menu.pausePanel, menu.OnBack);
        MakeButton("restart", menu.pausePanel, menu.OnRestart);
        MakeButton("menu", menu.pausePanel, menu.OnMenu);
        menu.endPanel = Make("EndPanel", canvas, false);
        menu.finalLabel = Make("FinalLabel", menu.endPanel).AddComponent<Text>();
        menu.starsContainer = Make("Stars", menu.endPanel);
        menu.stars = Stars(menu.starsContainer);
        menu.empty = Named<Sprite>("StarEmpty");
        menu.fill = Named<Sprite>("StarFill");
        menu.scoresLabel = Make("ScoreLabel", Make("Score", menu.endPanel)).AddComponent<Text>();
        menu.nextLevelButton = MakeButton("next", menu.endPanel, menu.OnNextLevel);
        MakeButton("restart", menu.endPanel, menu.OnRestart);
        MakeButton("menu", menu.endPanel, menu.OnMenu);
        menu.userPanel = Make("UserPanel", canvas);
        var hearts = new Image[6];
        for (int i = 0; i < hearts.Length; i++)
            hearts[i] = Make("Live" + (i + 1), menu.userPanel).AddComponent<Image>();
        game.Live1 = hearts[0];
        game.Live2 = hearts[1];
        game.Live3 = hearts[2];
        game.Live4 = hearts[3];
        game.Live5 = hearts[4];
        game.Live6 = hearts[5];
        game.time = Make("Time", menu.userPanel).AddComponent<Text>();
        game.ReadyLabel = Make("ReadyLabel", canvas).AddComponent<Text>();
        game.GoLabel = Make("GoLabel", canvas).AddComponent<Text>();

        game.BoomSound = Sound("Boom");
        game.HoleSound = Sound("Hole");
        game.BonusSound = Sound("Bonus");
        game.Music = Sound("Music");
        Make("AdsManager").AddComponent<AdsManager>();
    }
}
