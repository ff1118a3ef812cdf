using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// Tests share the game's static state (UserData, singletons, the host's scene): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh save folder and a fresh save.
/// </summary>
public static class TestGame
{
    private static UserData.Data sFreshSave;

    /// <summary>
    /// Before any test: the save data's defaults, read from an empty save folder.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        Host.PersistentDataPath = NewFolder();
        sFreshSave = UserData.SAVE_DATA;
    }

    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "brickbreaker-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// An empty scene, an empty save folder and the default save.
    /// </summary>
    public static void Reset()
    {
        Host.Reset();
        Host.PersistentDataPath = NewFolder();
        UserData.SAVE_DATA = sFreshSave;
        UserData.Save();
    }

    /// <summary>
    /// Resets, lets the caller change the save, starts GameManager and runs one frame. The daily check-in
    /// is left out unless asked for.
    /// </summary>
    public static void Start(bool _bDaily = false, Action _setup = null)
    {
        Reset();
        if (!_bDaily)
        {
            UserData.SAVE_DATA.LastLoginTime = DateTime.Now.Ticks;
        }
        if (_setup != null)
        {
            _setup();
        }
        GameManager gameManager = GameManager.Instance;
        Host.Frame();
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
