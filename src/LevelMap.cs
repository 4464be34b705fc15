/*
 * Builds a level from the XML text asset Levels/Level{n} through positional child nodes of its
 * second top-level node: time, then tiles, bonus counts, and enemies with waypoint children. Tile
 * coordinates are shifted by +12 and +7 into a 25 by 15 grid. After the counts are read, bonuses
 * are scattered randomly over wood tiles.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
public class LevelMap
{
    /// <summary>
    /// XmlSerializer skips this property.
    /// </summary>
    [XmlIgnore]
    public SingleTile[,] Tiles { get; private set; }
    public List<BonusQuantity> BonusesQuantities { get; private set; }
    public List<BonusData> Bonuses { get; private set; }
    public List<EnemyData> EnemiesData { get; private set; }
    public float time;

    public LevelMap(int level)
    {
        // 25 by 15 cells cover x -12..12 and y -7..7.
        Tiles = new SingleTile[25, 15];
        BonusesQuantities = new List<BonusQuantity>();
        EnemiesData = new List<EnemyData>();


        Debug.Log("Import");
        // These calls sit outside the try, so a missing asset or malformed XML escapes the
        // constructor instead of being logged.
        TextAsset textAsset = (TextAsset)Resources.Load("Levels/Level" + level);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        try

        {
            var levelData = xmlDoc.ChildNodes[1];
            time = (float)Convert.ToDouble(levelData.ChildNodes[0].Attributes["time"].Value);


            foreach (XmlNode item in levelData.ChildNodes[1].ChildNodes)
            {
                int tileX = Convert.ToInt32(item.Attributes["X"].Value);
                int tileY = Convert.ToInt32(item.Attributes["Y"].Value);
                TileType type = (TileType)Enum.Parse(typeof(TileType), item.Attributes["Type"].Value);
                // Every one of the 375 cells must be listed, because GenerateBonuses reads Type
                // from each element.
                Tiles[tileX + 12, tileY + 7] = new SingleTile(type, tileX, tileY);
            }

            int count;
            BonusType bonusType;
            BonusQuantity bonusQuantity;
            foreach (XmlNode item in levelData.ChildNodes[2].ChildNodes)
            {
                count = Convert.ToInt32(item.Attributes["Count"].Value);
                bonusType = (BonusType)Enum.Parse(typeof(BonusType), item.Attributes["Type"].Value);
                bonusQuantity = new BonusQuantity
                {
                    Type = bonusType,
                    Count = count
                };
                BonusesQuantities.Add(bonusQuantity);
            }
            // Runs before enemies are parsed, so a failure here also leaves EnemiesData empty.
            GenerateBonuses();

            int x, y;
            EnemyType enemyType;
            EnemyData enemyData;
            foreach (XmlNode item in levelData.ChildNodes[3].ChildNodes)
            {
                x = Convert.ToInt32(item.Attributes["X"].Value);
                y = Convert.ToInt32(item.Attributes["Y"].Value);
                enemyType = (EnemyType)Enum.Parse(typeof(EnemyType), item.Attributes["Type"].Value);
                enemyData = new EnemyData
                {
                    Type = enemyType,
                    X = x,
                    Y = y
                };
                enemyData.Waypoints = new List<Waypoint>();
                foreach (XmlNode waypoint in item.ChildNodes)
                {
                    x = Convert.ToInt32(waypoint.Attributes["X"].Value);
                    y = Convert.ToInt32(waypoint.Attributes["Y"].Value);
                    enemyData.Waypoints.Add(new Waypoint
                    {
                        X = x,
                        Y = y
                    });
                }
                EnemiesData.Add(enemyData);
            }

        }

        catch (Exception ex)
        {
            // Logs the error and keeps whatever was parsed before it.
            Debug.LogException(ex);
        }
    }

    public void GenerateBonuses()
    {
        var woodTiles = new List<SingleTile>();
        foreach (var tile in Tiles)
        {
            if (tile.Type == TileType.Wood)
            {
                woodTiles.Add(tile);
            }
        }

        Bonuses = new List<BonusData>();
        for (int i = 0; i < BonusesQuantities.Count; i++)
        {
            for (int j = 0; j < BonusesQuantities[i].Count; j++)
            {
                var bonusType = BonusesQuantities[i].Type;

                // Removing the chosen tile keeps bonuses on distinct tiles; the combined Count
                // must not exceed the number of wood tiles.
                var index = UnityEngine.Random.Range(0, woodTiles.Count);
                var x = woodTiles[index].X;
                var y = woodTiles[index].Y;
                woodTiles.RemoveAt(index);

                Bonuses.Add(new BonusData
                {
                    Type = bonusType,
                    X = x,
                    Y = y
                });
            }
        }
    }
}
