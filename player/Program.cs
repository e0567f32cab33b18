/*
 * Reads the options, builds a Player for the given server and runs a read-print loop over standard
 * input, echoing each line before its output and reporting malformed commands without stopping.
 */
using System;
using UnityEngine;

namespace ConsolePlayer
{
    /// <summary>
    /// dotnet run --project player -- [--seed N] [--prefs FILE] [--server URL]
    /// Reads one command a line from standard input; an unknown one lists them all.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string Option(string name, string fallback)
            {
                int i = Array.IndexOf(args, name);
                // Takes the word after the option's first occurrence. An option given last with no
                // value falls back to the default.
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
            }

            var seed = Option("--seed", null);
            // A fixed seed makes UnityEngine.Random's sequence repeat across runs that use the
            // same commands.
            if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
            PlayerPrefs.FilePath = Option("--prefs", "PlayerPrefs.txt");

            var player = new Player(Option("--server", "http://127.0.0.1:8085/"));
            Console.Write(player.Start());
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.Write(player.Run(line));
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException || e is ArgumentException)
                {
                    // Only the exception types that malformed arguments raise in Run are reported,
                    // and the loop goes on. Any other exception ends the program.
                    Console.WriteLine("bad command: " + e.Message);
                }
            }
            // Reaching the end of input without quit still runs the quit command so Engine.Quit
            // runs; its output is not printed.
            if (!player.Quit) player.Run("quit");
        }
    }
}
