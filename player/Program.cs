/*
 * The player: starts the game as the Unity player would, then reads commands from standard input
 * until it ends. PlayerPrefs are kept where a player's settings would be.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Phone.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "player", "PlayerPrefs.txt"));
        foreach (string line in Phone.Collapse(Engine.Log)) Console.WriteLine(line);
        Engine.Log.Clear();
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            if (command.Trim().Length == 0) continue;
            foreach (string line in Phone.Do(command.Trim())) Console.WriteLine(line);
            Engine.Log.Clear();
        }
    }
}
