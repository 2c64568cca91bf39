// Runs the menu scene: each typed line is one frame, after which the menu's state is printed.
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = new MenuScene();
Console.WriteLine(scene.State());
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        scene.Frame(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
    Console.WriteLine(scene.State());
}
