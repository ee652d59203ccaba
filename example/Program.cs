// The start: loads the main menu, then runs each typed command and prints the screen after it.
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
Engine.Start("Main Menu");
Console.Write(Engine.Screen());
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    Scenes.Command(line);
    if (!quit) Console.Write(Engine.Screen());
}
