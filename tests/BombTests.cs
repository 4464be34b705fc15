/*
 * Tests bombs, blasts, lives and saving through a real scene: Play.Level loads level 1, Play.Do
 * types hero commands and waits, and PlayerLoop.Play or Play.Until advances game time frame by
 * frame. The assertions read the grid as Tiles[x + 12, y + 7] for cell (x, y), so Tiles[14, 8] is
 * cell (2, 1), and they find explosions by local position at ten units per cell. The engine state
 * is static, so a test that changes Time.timeScale restores it before it ends.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BombTests
{
    /// <summary>
    /// Matches explosions on their local position, ten units per cell; for cell (2, 1) that is (20,
    /// 10).
    /// </summary>
    static Explosion[] ExplosionsAt(int x, int y)
    {
        return Object.FindObjectsOfType<Explosion>().Where(e => e.transform.localPosition.x == x * 10 && e.transform.localPosition.y == y * 10).ToArray();
    }

    [Fact]
    public void ABombBurnsWoodOutToItsPowerAndGivesItsSlotBack()
    {
        var game = Play.Level(1);
        // The Power bonus goes at (2, 1), the cell of Tiles[14, 8], so it starts under wood and is
        // never picked up.
        game.CreateBonus(BonusType.Power, 2, 1);

        // Two steps right from (0, 0) put the bomb at (2, 0), and the place-bomb button must be
        // hidden while it is out.
        Play.Do("right", "right", "bomb");
        var bomb = Object.FindObjectsOfType<Bomb>().Single();
        Assert.Equal((2, 0), (bomb.X, bomb.Y));
        Assert.False(game.Menu.PlaceBomb.activeSelf);

        // Back at (0, 0) the hero is out of reach; at 0.9 s the wood above the bomb still stands,
        // so the blast has not fired yet.
        Play.Do("left", "left", "wait 0.9");
        Assert.Equal(TileType.Wood, game.Level.Tiles[14, 8].Type);
        Assert.True(Play.Until(() => ExplosionsAt(2, 1).Length > 0, 1));
        // With the hero's starting power the blast reaches one cell out: (3, 0) burns but (4, 0)
        // stays clear, while the burnt wood at (2, 1) becomes a Free tile and shows its hidden
        // bonus.
        Assert.NotEmpty(ExplosionsAt(3, 0));
        Assert.Equal(TileType.Free, game.Level.Tiles[14, 8].Type);
        Assert.NotNull(GameObject.Find("Free X = 2 Y = 1"));
        Assert.Contains(game.Bonuses, b => b.X == 2 && b.Y == 1 && b.GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(ExplosionsAt(4, 0));

        // Half a second later the bomb is gone, its slot is returned (BombsPlaced 0) and the
        // button comes back.
        Play.Do("wait 0.5");
        Assert.Empty(Object.FindObjectsOfType<Bomb>());
        Assert.Equal(0, game.BombsPlaced);
        Assert.True(game.Menu.PlaceBomb.activeSelf);
    }

    [Fact]
    public void StoneStopsTheBlastInItsDirection()
    {
        var game = Play.Level(1);
        game.Character.Power = 2;

        // The bomb lies at (0, 1) and the hero steps aside to (1, 0), diagonal to it and out of
        // its lines.
        Play.Do("up", "bomb", "down", "right", "wait 3");

        // These are cells (2, 1) and (-2, 1), two cells either side of the bomb and so within
        // power 2, yet they are expected to stay wood.
        Assert.Equal(TileType.Wood, game.Level.Tiles[14, 8].Type);
        Assert.Equal(TileType.Wood, game.Level.Tiles[10, 8].Type);
        Assert.Equal(3, game.Character.Lives);
    }

    [Fact]
    public void TheBlastTakesALifeShowsItAndLeavesTheHeroInvulnerable()
    {
        var game = Play.Level(1);

        // A bomb on the hero's own cell costs one life, taking it from 3 to 2 and hiding the third
        // heart; invulnerability ends within the next 2 s.
        Play.Do("bomb", "wait 2");

        Assert.Equal(2, game.Character.Lives);
        Assert.False(game.Live3.enabled);
        Assert.True(game.Character.Invulnerable);
        Play.Do("wait 2");
        Assert.False(game.Character.Invulnerable);
    }

    [Fact]
    public void AShieldOrInvulnerabilityKeepsTheLife()
    {
        var game = Play.Level(1);
        game.Character.Shield = true;

        Play.Do("bomb", "wait 2.5");
        game.Character.Shield = false;
        // InvulnerabilityEnd is a Time.time value, so the test sets it along with the flag, 5 s
        // ahead, which outlasts the second bomb.
        game.Character.Invulnerable = true;
        game.Character.InvulnerabilityEnd = Time.time + 5;
        Play.Do("bomb", "wait 2.5");

        Assert.Equal(3, game.Character.Lives);
    }

    [Fact]
    public void AFrameLatePastTheLastRingStillFiresTheFirstRingFirst()
    {
        var game = Play.Level(1);

        Play.Do("bomb", "wait 1");
        // A timeScale of 40 makes the single 0.02 s frame cover much more game time, so the bomb's
        // rings are all passed in one update; the scale is reset at once because Time is static.
        Time.timeScale = 40;
        PlayerLoop.Play(0.02f);
        Time.timeScale = 1;
        PlayerLoop.Play(0.1f);

        Assert.Equal(2, game.Character.Lives);
        Assert.Empty(Object.FindObjectsOfType<Bomb>());
    }

    [Fact]
    public void TheLastLifeLostEndsTheLevelLostAfterTheDelay()
    {
        var game = Play.Level(1);
        game.Character.Lives = 1;

        Play.Do("bomb", "wait 2");
        Assert.True(game.Character.Dead);
        // The level has not ended 2.5 s after the death but has ended 1 s later, which bounds the
        // delay; a lost level shows no next-level button.
        Play.Do("wait 2.5");
        Assert.Equal(GameMenu.State.Normal, game.Menu.state);
        Play.Do("wait 1");
        Assert.Equal(GameMenu.State.Complete, game.Menu.state);
        Assert.False(game.Menu.nextLevelButton.activeSelf);
    }

    [Fact]
    public void AnEnemyInTheBlastDiesAndLeavesABlastedEnemy()
    {
        var game = Play.Level(1);
        game.Character.Shield = true;
        game.Character.Power = 4;
        // The enemy's only waypoint is its own cell, so it stays at (0, -4), four cells below the
        // bomb and within power 4; the shield keeps the hero alive.
        game.CreateEnemy(EnemyType.WhiteSkeleton, 0, -4, new[] { new Waypoint { X = 0, Y = -4 } }.ToList());
        PlayerLoop.Play(0.1f);

        Play.Do("bomb", "wait 2.5");

        // Level 1 already holds two enemies at indexes 0 and 1, so the one created here is at
        // index 2.
        Assert.True(game.Enemies[2] == null);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "BlastedEnemy");
    }

    [Fact]
    public void ANewCharacterSavedWithChangedStatsLoadsBackTheSame()
    {
        new GameController().NewGame();
        var player = GameController.Player;
        player.Lives = 5;
        player.Power = 3;
        player.BombLimit = 2;
        player.Shield = true;
        player.x = 4;
        // GetTempFileName creates an empty file, which Save then writes over.
        string path = Path.GetTempFileName();

        GameController.Save(path, player);
        var loaded = GameController.Load(path);

        Assert.Equal((5, 3, 2, true, 4), (loaded.Lives, loaded.Power, loaded.BombLimit, loaded.Shield, loaded.x));
    }
}
