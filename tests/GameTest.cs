using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with its own commands and reads the objects' state.</summary>
public abstract class GameTest
{
    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static T[] FindAll<T>() where T : Object => Object.FindObjectsOfType<T>();
    protected static GameObject[] Clones(string prefab) =>
        FindAll<Transform>().Where(t => t.name == prefab + "(Clone)").Select(t => t.gameObject).ToArray();

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", Program.Run(command));
    }

    /// <summary>GameScene started, the rabbit waiting on the pad.</summary>
    protected static CharacterControl Play()
    {
        Scenes.Boot();
        Run("tap Play", "wait 0.1");
        return Find<CharacterControl>();
    }

    protected static T Selected<T>() where T : Character => Find<CharacterControl>().selectedcharacter.GetComponent<T>();

    /// <summary>Picks character N and drags 3 units straight down from the screen's centre.</summary>
    protected static T Launch<T>(int pick) where T : Character
    {
        Run($"pick {pick}");
        T character = Selected<T>();
        Run("drag 540 960 540 672");
        return character;
    }

    /// <summary>Another character, made from its prefab as the pick does, and launched for a team.</summary>
    protected static T Spawn<T>(Vector3 at, int team = 0, int stage = 0) where T : Character
    {
        var prefab = Find<CharacterSwitchButton>().characterDataArray.First(d => d.characterPrefab.GetComponent<T>() != null).characterPrefab;
        T character = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<T>();
        if (team > 0) character.SetTeam(team);
        if (stage > 0) character.stage = stage;
        return character;
    }

    protected static void Frame() => Engine.Step();
}
