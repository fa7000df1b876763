using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes of the start program with an input script, as a user does, on saved
// data of its own.
public abstract class Play : IDisposable
{
    private StringWriter output = new StringWriter();

    protected Play()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tank-demo-test-" + Guid.NewGuid() + ".txt");
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
    }

    // Loads the scene and runs the script; gives what was printed meanwhile.
    protected string Run(string scene, string script)
    {
        Engine.Load(scene);
        return Run(script);
    }

    protected string Run(string script)
    {
        output.GetStringBuilder().Clear();
        Program.Run(new StringReader(script.Replace(';', '\n')));
        return output.ToString();
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
