/*
 * Tests the main menu, walking and camera, mines, bonuses, enemies, hearts and time-out, pause and
 * the end of a level. Play.Scene clears PlayerPrefs and loads the scene, and each test then drives
 * the game through Program.Command text commands and reads Program.Screen. A level cell (x, y) is
 * Tiles[x + 12, y + 7], and the hero starts at (0, 0).
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    [Fact]
    public void TheMainMenuOpensOnlyAnOpenLevel()
    {
        Play.Scene(0);

        // The command is accepted but level 2 is locked at first, so the current level stays 0
        // (the menu); "\r" is removed so the match holds with either line ending.
        Play.Do("level 2");
        Assert.Equal(0, LevelsInfo.GetCurrentLevel());
        Assert.Contains("level 2: label \"\", locked, stars \n", Program.Screen().Replace("\r", ""));

        Play.Do("level 1");
        Assert.Equal(1, LevelsInfo.GetCurrentLevel());
    }

    [Fact]
    public void ASavedLevelShowsOpenWithItsStars()
    {
        Play.Scene(0);
        LevelsInfo.SetStatus(2, true);
        LevelsInfo.SetProgress(2, 2);

        // The menu read the level data when it was built, so scene 0 is loaded again; the stub
        // applies a load only at the end of a frame, hence the frame played after it.
        SceneManager.LoadScene(0);
        PlayerLoop.Play(0.1f);

        // Level 2 shows open with two of its three stars: "**.".
        Assert.Contains("level 2: label \"2\", open, stars **.", Program.Screen());
    }

    [Fact]
    public void TheHeroWalksOnFreeCellsAndTheCameraFollows()
    {
        var game = Play.Level(1);

        Play.Do("up", "right");
        Assert.Equal((0, 1), (game.Character.x, game.Character.y));

        // After five steps right to (5, 0) the persona sits at 50 units, while the camera has
        // moved only one step, to 10 units.
        Play.Do("down", "right", "right", "right", "right", "right");
        Assert.Equal((5, 0), (game.Character.x, game.Character.y));
        Assert.Equal(50, game.Character.Persona.transform.localPosition.x);
        Assert.Equal(1, game.CameraMove.X);
        Assert.Equal(10, game.CameraMove.Camera.transform.localPosition.x);
    }

    [Fact]
    public void TheHeroNeverStepsOffTheGrid()
    {
        var game = Play.Level(1);
        // Column 24 is cell x 12; with the hero's own cell made free there, a step right would
        // leave the grid and must change nothing.
        game.Level.Tiles[24, 7].Type = TileType.Free;
        game.Character.x = 12;

        Play.Do("right");

        Assert.Equal(12, game.Character.x);
    }

    [Fact]
    public void AMineWaitsForActivationThenBlowsAtOnce()
    {
        var game = Play.Level(1);
        game.CreateBonus(BonusType.Control, 1, 0);

        // The mine is dropped at (1, 0), right where the Control bonus was picked up; unlike a
        // bomb, it still lies there after 3 s, and the activate button is offered.
        Play.Do("right", "mine", "left", "left", "wait 3");
        Assert.NotNull(GameObject.Find("Mine"));
        Assert.Contains("Buttons: up down left right bomb activate pause", Program.Screen());

        // Activation blows the mine at once, uses up the only mine and hides the button again.
        Play.Do("activate");
        Assert.Null(GameObject.Find("Mine"));
        Assert.NotEmpty(Object.FindObjectsOfType<Explosion>());
        Assert.Equal(0, game.Character.MinesCount);
        Assert.Contains("Buttons: up down left right bomb pause", Program.Screen());
    }

    [Fact]
    public void EachBonusTakesEffectWhenPickedUp()
    {
        var game = Play.Level(1);
        var types = new[] { BonusType.Control, BonusType.BombLimit, BonusType.ExtraLife, BonusType.Power, BonusType.Shield, BonusType.Speed };
        // Puts the six bonuses in a row at (1, 0) to (6, 0), so six steps right pick up each in
        // turn.
        for (int i = 0; i < types.Length; i++)
            game.CreateBonus(types[i], i + 1, 0);

        Play.Do("right", "right", "right", "right", "right", "right");

        var hero = game.Character;
        // Each stat rises by one step: lives from 3 to 4, for which the fourth heart shows, and
        // one mine, for which the place-mine button appears.
        Assert.Equal((1, 2, 4, 2, true, 2), (hero.MinesCount, hero.BombLimit, hero.Lives, hero.Power, hero.Shield, hero.Speed));
        Assert.True(game.Live4.enabled);
        Assert.True(game.Menu.PlaceMine.activeSelf);
    }

    [Fact]
    public void ExtraLivesStopAtSix()
    {
        var game = Play.Level(1);
        game.Character.Lives = 6;
        game.CreateBonus(BonusType.ExtraLife, 1, 0);

        Play.Do("right");

        Assert.Equal(6, game.Character.Lives);
    }

    [Fact]
    public void AnEnemyChasesTheHeroAndItsTouchTakesALife()
    {
        var game = Play.Level(1);
        // The enemy's only waypoint lies away from the hero, yet a life is expected to be lost
        // within 2 s.
        game.CreateEnemy(EnemyType.WhiteSkeleton, -3, 0, new[] { new Waypoint { X = -6, Y = 0 } }.ToList());

        Assert.True(Play.Until(() => game.Character.Lives == 2, 2));
        Assert.False(game.Live3.enabled);
        Assert.True(game.Character.Invulnerable);
    }

    [Fact]
    public void AnEnemyFollowsItsWaypointsAndWrapsToTheFirst()
    {
        var game = Play.Level(1);
        // Level 1's first enemy patrols between (-4, 6) and (-10, 6); reaching -4 a second time
        // shows that it wraps back to its first waypoint.
        var white = game.Enemies[0];

        Assert.True(Play.Until(() => white.X == -4, 3));
        Assert.True(Play.Until(() => white.X == -10, 3));
        Assert.True(Play.Until(() => white.X == -4, 3));
        Assert.Equal(6, white.Y);
    }

    [Fact]
    public void AWalledInEnemyStaysWhetherItChasesOrPatrols()
    {
        var game = Play.Level(1);
        foreach (int x in new[] { -3, -9 })
        {
            foreach (var (dx, dy) in new[] { (0, 1), (0, -1), (-1, 0), (1, 0) })
                game.Level.Tiles[x + dx + 12, dy + 7].Type = TileType.Wood;
            game.CreateEnemy(EnemyType.WhiteSkeleton, x, 0, new[] { new Waypoint { X = -6, Y = 0 } }.ToList());
        }

        // Opens one wall of each after 5 s, so that a stuck enemy fails the test instead of hanging it.
        Task.Delay(5000).ContinueWith(_ => game.Level.Tiles[-2 + 12, 7].Type = game.Level.Tiles[-10 + 12, 7].Type = TileType.Free);
        PlayerLoop.Play(1);
        Assert.Equal((-3, -9), (game.Enemies[2].X, game.Enemies[3].X));
    }

    [Fact]
    public void TheHeartsShowTheLivesAndTimeOutEndsTheLevelLost()
    {
        var game = Play.Level(1);
        // Level 1 starts showing 2:59 on its clock and three of its six hearts lit.
        Assert.Equal("2:59", game.time.text);
        Assert.Equal(new[] { true, true, true, false, false, false },
            new[] { game.Live1, game.Live2, game.Live3, game.Live4, game.Live5, game.Live6 }.Select(h => h.enabled));

        game.Level.time = 2;
        // Once the level's time has run out, the level ends lost: the end panel shows no
        // next-level button and level 2 stays locked.
        Play.Do("wait 2", "wait 3");

        Assert.Equal(GameMenu.State.Complete, game.Menu.state);
        Assert.True(game.Menu.endPanel.activeSelf);
        Assert.False(game.Menu.nextLevelButton.activeSelf);
        Assert.False(LevelsInfo.GetStatus(2));
    }

    [Fact]
    public void PauseFreezesTimeUntilBackAndRestartReloadsTheLevel()
    {
        var game = Play.Level(1);

        Play.Do("pause");
        float frozen = Time.time;
        // An unknown command returns false, which is why Play.Do asserts on each of its commands.
        Assert.False(Program.Command("dance"));
        // While paused neither time nor the hero moves.
        Play.Do("wait 2", "right");
        Assert.Equal(frozen, Time.time);
        Assert.Equal(0, game.Character.x);

        Play.Do("back");
        Assert.True(Time.time > frozen);

        Play.Do("pause", "restart");
        Assert.NotSame(game, Object.FindObjectsOfType<Game>().Single());
        // Time.timeScale is static, so a restarted level must leave it at 1 or the next scene
        // would start frozen.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheExitWinsAndTheEndScreenOpensTheNextLevel()
    {
        var game = Play.Level(1);
        game.CreateBonus(BonusType.Exit, 1, 0);

        // Stepping onto the Exit wins: the screen shows "| Complete", time stops and level 2 is
        // unlocked.
        Play.Do("right", "wait 3");

        Assert.Contains("| Complete\n", Program.Screen().Replace("\r", ""));
        Assert.Equal(0, Time.timeScale);
        Assert.True(LevelsInfo.GetStatus(2));
        Play.Do("next");
        Assert.Equal(2, LevelsInfo.GetCurrentLevel());
    }

    [Fact]
    public void TheLastLevelWonShowsNoNextButton()
    {
        var game = Play.Level(2);
        game.CreateBonus(BonusType.Exit, 1, 0);

        // With level 2 won, the only buttons are restart and menu, and "menu" returns to scene 0.
        Play.Do("right", "wait 3");

        Assert.Equal(GameMenu.State.Complete, game.Menu.state);
        Assert.Contains("Buttons: restart menu\n", Program.Screen().Replace("\r", ""));
        Play.Do("menu");
        Assert.Equal(0, LevelsInfo.GetCurrentLevel());
    }
}
