// Runs a host script in process, each run in its own load context so the game's static state starts fresh.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class HostRun
{
    class Fresh : AssemblyLoadContext
    {
        readonly string dir;
        public Fresh(string dir) : base(isCollectible: false) { this.dir = dir; }
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(dir, name.Name + ".dll");
            return (name.Name == "Game" || name.Name == "Host") && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>Runs the script lines through the host and returns everything it printed.</summary>
    public static string Run(params string[] lines) { return RunIn(AppContext.BaseDirectory, lines); }

    /// <summary>Runs the script lines with includes looked for in includeDir.</summary>
    static string RunIn(string includeDir, string[] lines)
    {
        string dir = AppContext.BaseDirectory;
        // Not collectible: XmlSerializer's generated code may not reference a collectible assembly.
        Fresh context = new Fresh(dir);
        Type runner = context.LoadFromAssemblyPath(Path.Combine(dir, "Host.dll")).GetType("Host.Runner");
        return (string)runner.GetMethod("RunScript").Invoke(null, new object[] { string.Join("\n", lines), includeDir });
    }

    /// <summary>Runs a script file of the examples/ folder, then the extra lines.</summary>
    public static string RunFile(string name, params string[] more)
    {
        string examples = Path.Combine(AppContext.BaseDirectory, "examples");
        string text = File.ReadAllText(Path.Combine(examples, name));
        string[] lines = new string[more.Length + 1];
        lines[0] = text;
        Array.Copy(more, 0, lines, 1, more.Length);
        return RunIn(examples, lines);
    }
}
