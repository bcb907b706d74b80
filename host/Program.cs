// The start: dotnet run --project host -- [--data DIR] [--seed N] [< commands.txt]
// Builds the scene, runs a second of frames, then plays the typed commands read from standard input
// until quit, the end of input or Application.Quit. Debug output goes to stderr.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "save");
        for (int i = 0; i < args.Length; i += 2) {
            switch (i + 1 < args.Length ? args[i] : "") {
                case "--data": data = args[i + 1]; break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
                default: Console.Error.WriteLine("usage: [--data DIR] [--seed N] [< commands.txt]"); return 2;
            }
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = System.IO.Path.GetFullPath(data);
        Console.OutputEncoding = Encoding.UTF8;

        SceneBuilder.Build();
        var commands = new Commands(Console.Out);
        commands.Frames(1f);
        string line;
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null) {
            if (!commands.Execute(line)) break;
        }
        return 0;
    }
}
