// The start: builds the game scene and plays it, one frame per line of standard input, then
// prints the hierarchy. Usage: dotnet run --project example -- [seed] < frames.txt
using System;
using UnityEngine;

GameScene.Build(args.Length > 0 ? int.Parse(args[0]) : null);
string line;
while (Host.LoadedScene == null && (line = Console.ReadLine()) != null)
    Host.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
Host.PrintHierarchy();
