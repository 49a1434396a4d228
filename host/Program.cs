using System;
using System.IO;

/// <summary>
/// The start: dotnet run --project host -- [file of input lines]. Reads standard input when no
/// file is given; runs until quit or the end of the input, then keeps the PlayerPrefs.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        GameHost.RealTime = true;
        GameHost.Boot();
        string line;
        while ((line = input.ReadLine()) != null && GameHost.Command(line))
        {
        }
        GameHost.Stop();
        return 0;
    }
}
