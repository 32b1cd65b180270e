using System;
using UnityEngine;

// Loads the assets, opens scene 0 (MainMenu) or the scene named first, and runs a frame after each
// line the player types, until the input ends or the game quits.
Scenes.Load();
bool quit = false;
Application.quitting += () => quit = true;
Scenes.Open(args.Length > 0 ? args[0] : "MainMenu");

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    Player.Do(line);
}
