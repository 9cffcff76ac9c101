using System;
using System.Globalization;
using UnityEngine;

// Builds the scene, shows the first screen, then runs a command a line from standard input until the
// input ends or the game quits: click NAME [N], key NAME, drag X1 Y1 X2 Y2, wait SECONDS.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Build();
Host.Wait(1.5f);
Console.Write(Host.Screen());
string line;
while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    if (Host.Run(line) && !Engine.QuitCalled)
    {
        Console.Write(Host.Screen());
    }
}
if (Engine.QuitCalled)
{
    Console.WriteLine("The game quit.");
}
