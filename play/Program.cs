// The start: boots the game in a scene (default Boot) and runs the typed commands of standard input.
using System;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host(Console.WriteLine);
            host.Start(args.Length > 0 ? args[0] : "Boot");
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Run(line);
            }
        }
    }
}
