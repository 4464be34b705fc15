/*
 * Checks the build of level 1 from its file, the error from a level with no file, and a push
 * notification that is due at once.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void Level1BuildsTheGridHiddenBonusesAndEnemies()
    {
        var game = Play.Level(1);

        foreach (var tile in game.Level.Tiles)
            Assert.NotNull(GameObject.Find(tile.Type + " X = " + tile.X + " Y = " + tile.Y));
        // Tiles[12, 7] is the hero's start cell (0, 0), which must be free.
        Assert.Equal(TileType.Free, game.Level.Tiles[12, 7].Type);
        Assert.Equal(7, game.Bonuses.Count);
        Assert.Equal(7, game.Bonuses.Select(b => (b.X, b.Y)).Distinct().Count());
        // Each of the seven bonuses lies on its own cell, hidden under wood.
        foreach (var bonus in game.Bonuses)
        {
            Assert.False(bonus.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(TileType.Wood, game.Level.Tiles[bonus.X + 12, bonus.Y + 7].Type);
        }
        Assert.Equal(new[] { EnemyType.WhiteSkeleton, EnemyType.GoldSkeleton }, game.Enemies.Select(e => e.Type));
        Assert.Equal(new[] { (-4, 6), (-10, 6) }, game.Enemies[0].Waypoints.Select(w => (w.X, w.Y)));
        Assert.Equal(new[] { (4, -6), (10, -6) }, game.Enemies[1].Waypoints.Select(w => (w.X, w.Y)));
    }

    [Fact]
    public void AMissingLevelFileThrowsOutOfLevelMap()
    {
        // Resources.Load gives null for the missing file, and LevelMap lets the resulting
        // NullReferenceException escape.
        Assert.Throws<NullReferenceException>(() => new LevelMap(99));
    }

    [Fact]
    public void ANotificationDueNowIsSentWithOneOfItsMessages()
    {
        var messages = new[] { "Come back", "The skeletons are waiting" };

        // With 0 as its second argument the notification is expected to report that it is due, and
        // to pick its text from the given messages.
        var notification = new PushNotification(messages, 0);

        Assert.True(notification.getSend());
        Assert.Contains(notification.currentMessage(), messages);
    }
}
