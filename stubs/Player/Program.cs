// Stands in for the host program / Unity player: the console entry that feeds stdin to the Player.
using System;
using System.IO;

/// <summary>
/// Usage: Player [--data DIR]. Reads one command a line from stdin and prints its output; at end
/// of input the game quits, which saves PlayerPrefs.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                dataDir = Path.GetFullPath(args[i + 1]);
            }
        }
        var player = new Player(dataDir);
        player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = player.Command(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
            if (line.Trim() == "quit")
            {
                return;
            }
        }
        player.Command("quit");
    }
}
