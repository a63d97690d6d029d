// The start: builds the scene and plays it from commands typed one per line (see the README).
using System;
using UnityEngine;

var scene = GameScene.Build();
Console.WriteLine(scene.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine(scene.Run(line));
}

Application.Quit();
