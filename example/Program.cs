using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the main menu, then reads commands from standard input, one a line. Each
/// clicks the on-screen button of that name, only when it is showing, as a touch would; every
/// command then plays 0.25 s, and the screen is printed.
/// </summary>
public static class Program
{
    static readonly string[] Buttons = { "up", "down", "left", "right", "bomb", "mine", "activate", "pause", "back", "restart", "next", "menu" };

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        PlayerLoop.Play(0.25f);
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            if (Command(line.Trim()))
                Console.WriteLine(Screen());
    }

    /// <summary>Carries out one command; false, with nothing changed, when it is not known.</summary>
    public static bool Command(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            PlayerLoop.Play(seconds);
        else if (Buttons.Contains(command) || words.Length == 2 && words[0] == "level" && int.TryParse(words[1], out _))
        {
            var button = GameObject.Find(command)?.GetComponent<Button>();
            if (button != null)
                button.onClick.Invoke();
            else
                Console.WriteLine("No " + command + " button is showing.");
        }
        else
        {
            Console.WriteLine("Unknown command: " + command + ". Commands: level N, " + string.Join(", ", Buttons) + ", wait S, quit.");
            return false;
        }
        PlayerLoop.Play(0.25f);
        return true;
    }

    /// <summary>
    /// The menu's level buttons as shown, or a level's status line, the buttons showing and the
    /// grid, top row first, with its legend.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        var game = UnityEngine.Object.FindObjectsOfType<Game>().FirstOrDefault();
        if (game == null)
        {
            foreach (var level in UnityEngine.Object.FindObjectsOfType<Level>())
            {
                var label = level.GetComponentInChildren<Text>();
                screen.AppendLine(level.name + ": label \"" + (label.enabled ? label.text : "") + "\", "
                    + (level.GetComponent<Image>().sprite == level.unlockImage ? "open" : "locked")
                    + ", stars " + string.Concat(level.stars.Where(s => s.enabled).Select(s => s.sprite == level.fill ? '*' : '.')));
            }
            return screen.ToString();
        }
        var character = game.Character;
        var menu = game.Menu;
        screen.Append("Time " + game.time.text + " | hearts " + new[] { game.Live1, game.Live2, game.Live3, game.Live4, game.Live5, game.Live6 }.Count(h => h.enabled)
            + " | hero (" + character.x + ", " + character.y + ") | camera (" + game.CameraMove.X + ", " + game.CameraMove.Y + ") | " + menu.state);
        if (menu.endPanel.activeSelf)
            screen.Append(" | " + menu.finalLabel.text + (menu.scoresLabel.gameObject.activeInHierarchy ? " | score " + menu.scoresLabel.text : ""));
        screen.AppendLine().AppendLine("Buttons: " + string.Join(" ", Buttons.Where(b => GameObject.Find(b)?.GetComponent<Button>() != null)));

        var cells = new char[15, 25];
        void Put(int x, int y, char c) { if (x >= -12 && x <= 12 && y >= -7 && y <= 7) cells[7 - y, x + 12] = c; }
        foreach (var tile in game.Level.Tiles)
            Put(tile.X, tile.Y, ".#%"[(int)tile.Type]);
        foreach (var bonus in game.Bonuses.Where(b => b != null && b.GetComponent<SpriteRenderer>().enabled))
            Put(bonus.X, bonus.Y, "sfcbple"[(int)bonus.Type]);
        foreach (var bomb in UnityEngine.Object.FindObjectsOfType<Bomb>())
            Put(bomb.X, bomb.Y, 'o');
        foreach (var explosion in UnityEngine.Object.FindObjectsOfType<Explosion>())
            Put((int)Math.Round(explosion.transform.localPosition.x / 10), (int)Math.Round(explosion.transform.localPosition.y / 10), '*');
        foreach (var enemy in game.Enemies.Where(e => e != null))
            Put(enemy.X, enemy.Y, "WGR"[(int)enemy.Type]);
        Put(character.x, character.y, '@');
        for (int row = 0; row < 15; row++)
            screen.AppendLine(new string(Enumerable.Range(0, 25).Select(column => cells[row, column]).ToArray()));
        screen.AppendLine("# stone  % wood  . free  @ hero  o bomb  * explosion  W G R white, gold, red skeleton");
        return screen.AppendLine("Bonuses: s shield  f speed  c control (mines)  b bomb limit  p power  l extra life  e exit").ToString();
    }
}
