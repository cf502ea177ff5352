// Starts the game on the Unity engine stand-in, on the menu scene, and plays it from typed commands (see README.md).
using System;
using UnityEngine;

Host.PrefsFile = Commands.PrefsFile;
Console.WriteLine("Commands: press NAME, send OBJECT METHOD [ARG], key KEY, wait SECONDS, pause, resume, show, prefs, quit");
Scenes.Start();
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Commands.Run(line);
}
