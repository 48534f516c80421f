using System;

/// <summary>
/// Starts the game host: one typed command a line from standard input (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.Execute(line);
        }
    }
}
