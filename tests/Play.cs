using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scene is static, as in the engine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static GameObject Player => GameObject.FindWithTag("Player");

    /// <summary>Level 1 of the example's scene, after its first frame.</summary>
    public static void Start(int seed)
    {
        RelevantInfo.level = 1;
        GameScene.Build(seed);
        Host.Frame();
    }

    public static void Frames(int count, params string[] held)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(held);
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>Calls a method as the inspector's button does.</summary>
    public static void Button(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
    }

    /// <summary>Stands the player left of the enemy, its hitbox on it, and punches until it dies.</summary>
    public static void PunchToDeath(Enemy enemy)
    {
        Player.transform.position = enemy.transform.position - new Vector3(0.75f, 0, 0);
        for (int hits = enemy.GetComponent<HP>().hitPoints; hits > 0; hits--)
        {
            Frames(1, "Home");
            Frames(1);
        }
    }
}
