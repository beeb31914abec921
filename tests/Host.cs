using System.IO;
using System.Linq;
using Xunit;

// The engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays a scene of the example as a user does: saved keys first, then typed commands.
static class Host
{
    static StringWriter s_Output;

    internal static void Start(string scene, string prefs = "")
    {
        Directory.CreateDirectory("Data");
        File.WriteAllText("Data/PlayerPrefs.txt", prefs);
        s_Output = new StringWriter();
        System.Console.SetOut(s_Output);
        Program.Start(scene);
    }

    // What the commands printed.
    internal static string Run(string commands)
    {
        int start = s_Output.GetStringBuilder().Length;
        foreach (var line in commands.Split('\n')) Program.Run(line);
        return s_Output.ToString().Substring(start);
    }

    // The last show line of that object, or null.
    internal static string Line(string output, string name)
    {
        return output.Split('\n').LastOrDefault(line => line.StartsWith(name + " ("));
    }
}
