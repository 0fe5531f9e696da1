// Stands in for the Unity player's executable: boots the game and reads typed commands, one a
// line, from standard input (see Game.cs); a piped file may hold blank lines and # comments.
using System;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var game = new Game();
            Console.Write(game.Boot());
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
            {
                var output = game.Run(line);
                if (output.Length == 0) continue;
                if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
                Console.Write(output);
            }
            return 0;
        }
    }
}
