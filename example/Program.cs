using System;
using UnityEngine;

/// <summary>
/// The start: plays the game's scene, each line of standard input one frame's held keys ("RightArrow Space *50"),
/// and prints a status line after each; it ends with the input, or when the game quits (Escape)
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene _scene = GameScene.Build();
        string _line;
        while(!Engine.quit && (_line = Console.ReadLine()) != null)
        {
            _scene.Play(_line);
            Console.WriteLine(_scene.Status());
        }
    }
}
