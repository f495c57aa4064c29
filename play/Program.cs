using System;

/// <summary>
/// The start: `dotnet run --project play`. It loads the splash screen, then reads one command a line
/// from standard input and runs it; at `quit` or the end of the input the application quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new Host(Console.Out);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line.Trim());
            if (!host.Execute(line)) return;
        }
        host.Quit();
    }
}
