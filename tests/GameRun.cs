/*
 * Sets up one run of the game for a test: it makes or reuses a data folder, hands the settings to
 * the host as environment variables, puts the game's writable statics back to a snapshot, then
 * starts the host. Tests drive the run with Do and read results through Log, Text, Active and
 * NoErrors. The snapshot is taken on the first construction and reused by every later run, and
 * test parallelization is off because environment variables and statics belong to the whole
 * process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it: a fresh data folder (or a given one), the settings
/// as environment variables, the game's static state as a new process would have it.
/// </summary>
public class GameRun
{
    /// <summary>
    /// Filled by the first ResetStatics, before any run has changed a field, and never refreshed.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;
    public readonly string DataPath;

    public GameRun(string dataPath = null, string backend = null, string device = "device-1", string facebookUser = "fb-user-1", string language = "English")
    {
        DataPath = dataPath ?? NewFolder();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        // Without a backend argument the store sits in this run's folder, so separate folders
        // share players only when the same store path is passed.
        Environment.SetEnvironmentVariable("GAME_BACKEND_STORE", backend ?? Path.Combine(DataPath, "backend.json"));
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", device);
        Environment.SetEnvironmentVariable("GAME_FB_USER", facebookUser);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        // Reset before Start, so the host starts on freshly initialized state.
        ResetStatics();
        GameHost.Start();
    }

    public static string NewFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Runs host commands, one a line.</summary>
    public GameRun Do(string commands)
    {
        // Each newline-separated piece is a separate Execute call, so "wait 1\nclick X" is two
        // commands.
        foreach (var line in commands.Split('\n')) GameHost.Execute(line);
        return this;
    }

    public string Log { get { return string.Join("\n", Engine.LogLines); } }
    /// <summary>
    /// GameObject.Find returns only active objects, so Active also means "shown", and Text throws
    /// when the path is inactive or absent.
    /// </summary>
    public string Text(string path) { return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    public bool Active(string path) { return GameObject.Find(path) != null; }
    public void NoErrors() { Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("Error: Exception")); }

    /// <summary>The game's own static fields back to what a new process starts with.</summary>
    static void ResetStatics()
    {
        // Constants and readonly fields are left alone, and generic type definitions are skipped
        // because their statics cannot be read without type arguments.
        var fields = typeof(GameController).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (var f in fields)
            {
                // Runs the static constructor so the captured value is the initialized one, not
                // the default.
                RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
                initialStatics[f] = f.GetValue(null);
            }
        }
        // Each run gets its own copy of a captured collection, so changes made in one run never
        // reach the snapshot.
        foreach (var pair in initialStatics) pair.Key.SetValue(null, Fresh(pair.Value));
    }

    static object Fresh(object v)
    {
        // Relies on the collection type having a constructor that takes the old instance, as
        // List<T> and Dictionary<K,V> do; the elements themselves are shared, not cloned.
        if (v is IList || v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
        return v;
    }
}
