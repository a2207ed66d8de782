/*
 * Base class for the test classes: each test gets a new Game whose saves go to its own random temp
 * folder, which is deleted afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A fresh random name for each test instance keeps the saves apart.
    /// </summary>
    protected readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    protected readonly Game game;

    protected GameTest() => game = new Game(folder);

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    protected static string SavePath => Application.persistentDataPath + "\\SaveData\\progress.txt";

    protected void Steps(params string[] lines)
    {
        foreach (string line in lines) game.Step(line);
    }
}
