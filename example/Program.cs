/*
 * The start: builds the main scene, then plays the commands read from standard input (see Player)
 * until quit, the end of input or the game quitting; PlayerPrefs are saved at the end. Every
 * Debug.Log line of the game is printed by the engine.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		MainScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Player.Run(line))
			{
				break;
			}
		}
		PlayerPrefs.Save();
	}
}
