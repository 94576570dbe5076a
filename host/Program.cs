// The program's start: runs host command files (or stdin with "-") against the game, printing what happens.
using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// Feeds each argument in turn to one shared Runner, reading standard input for "-" and the
    /// named file otherwise. It stops early once the game asks to quit, and exits with 2 when given
    /// no arguments.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: dotnet run --project host -- FILE... (or - for standard input)");
                return 2;
            }
            // One runner serves every argument, so objects, kept names and layout state left by
            // one file carry into the next.
            Runner runner = new Runner(Console.WriteLine);
            foreach (string arg in args)
            {
                if (arg == "-") { if (!runner.Run(Console.In.ReadToEnd(), Directory.GetCurrentDirectory())) break; }
                else
                {
                    runner.RunFile(arg);
                    if (UnityEngine.EngineLoop.QuitRequested) break;
                }
            }
            return 0;
        }
    }
}
