using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes as a player would.</summary>
static class Play
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "GalleDor.csproj")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public static void Boot(string scene, string root = null)
    {
        Environment.SetEnvironmentVariable("GALLEDOR_ROOT", root ?? Root);
        Host.RegisterScenes();
        Engine.Boot(scene);
    }

    public static void Click(string name)
    {
        Host.Pointer(name, true, true);
    }

    public static string Text(string name)
    {
        GameObject go = Host.Find(name);
        return go == null ? null : go.GetComponent<Text>().text;
    }

    public static float Fill(string name)
    {
        return Host.Find(name).GetComponent<Image>().fillAmount;
    }

    /// <summary>The texts listed under a holder, in order.</summary>
    public static string[] Listed(string holder)
    {
        return Host.Find(holder).transform.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    /// <summary>Main, through the opening, into the check phase.</summary>
    public static void ToCheck()
    {
        Boot("Main");
        Host.Wait(3.6f);
        Click("Skip");
    }

    /// <summary>Two checks, then into the magic phase.</summary>
    public static void ToMagic()
    {
        ToCheck();
        Click("Tool1");
        Click("Tool2");
        Click("Skip");
    }
}
