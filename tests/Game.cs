using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as a new process would: the scripts' static state cleared, then the example's start.
static class Game
{
    public static void Start(string scene)
    {
        foreach (var type in typeof(MomentumPlatforming).Assembly.GetTypes())
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }
        Engine.printed.Clear();
        Host.Start(scene);
    }

    public static void Type(params string[] lines) => Array.ForEach(lines, Host.Run);

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
