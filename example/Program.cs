using System;

/// <summary>
/// Plays the game from typed commands, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!GameHost.Execute(line, Console.Out)) return;
        }
        GameHost.Stop();
    }
}
