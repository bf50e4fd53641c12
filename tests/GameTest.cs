using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh at the menu, with its own PlayerPrefs folder, and reads what it prints.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
        Console.SetOut(log);
        Host.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Command(c);
    }

    protected static void Click(string path) => Do("point " + path, "key Mouse0", "point");
    protected static GameObject Find(string path) => GameObject.Find(path);
    protected static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    protected int Count(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

    protected static InventorySystem Inventory => Get<InventorySystem>("InventarioUI/Inventario");

    /// <summary>Puts an item into the empty inventory and then in the hands.</summary>
    protected static void Hold(string item)
    {
        Inventory.Grab((Find(item) ?? Host.Place(item, 5, 5)).GetComponent<Item>());
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
    }

    /// <summary>From the menu through the loading screen into the game.</summary>
    protected static void ToGame()
    {
        Click("Menu/main/play");
        Do("wait 0.1", "key Joystick1Button3", "wait 0.1");
    }
}
