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
        // Statics are reset so that no test sees lives or other state left by an earlier test.
        foreach (var type in typeof(MomentumPlatforming).Assembly.GetTypes())
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants and readonly fields can't be set, so they keep their values.
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    // Value types get their default instance and references get null.
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }
        Engine.printed.Clear();
        Host.Start(scene);
    }

    public static void Type(params string[] lines) => Array.ForEach(lines, Host.Run);

    // Types the keys one frame at a time until done, within a limit of frames.
    public static void Until(string keys, Func<bool> done, int limit = 3000) => Until(() => keys, done, limit);

    public static void Until(Func<string> keys, Func<bool> done, int limit = 3000)
    {
        // done is checked before each frame, so nothing runs if it already holds.
        for (var frame = 0; !done(); frame++)
        {
            Assert.True(frame < limit, "not done within " + limit + " frames");
            // The appended " 1" makes each step exactly one frame.
            Host.Run(keys() + " 1");
        }
    }

    public static MomentumPlatforming Player => Find<MomentumPlatforming>();

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
