using System;

// Starts the game and reads commands from standard input, one a line, until the input ends.
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null)
            host.Execute(line);
        host.Quit();
    }
}
