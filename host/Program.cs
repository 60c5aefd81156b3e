// The host program: does the Unity engine's part for the game's scripts. It builds the scenes,
// runs the player loop on simulated time and takes typed commands that stand for the player's input.
using System;
using System.Globalization;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try { Game.Start(args); }
            catch (FileNotFoundException e) { Console.Error.WriteLine(e.Message); return 1; }
            string line;
            while (!Game.Over && (line = Console.In.ReadLine()) != null)
            {
                string output = Game.Exec(line);
                if (output.Length > 0) Console.Write(output);
            }
            return 0;
        }
    }
}
