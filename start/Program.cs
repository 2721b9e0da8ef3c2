// The host program: builds the scenes, loads Intro and plays typed commands from standard input.
using System;
using System.IO;

public static class Program
{
    public static void Main()
    {
        Scenes.Boot(Console.Out, Path.Combine(Path.GetTempPath(), "roadgame-save"), Environment.TickCount);
        new Commands(Console.Out).Run(Console.In);
    }
}
