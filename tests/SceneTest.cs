using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the example's scene on a clean engine, past its first frame, with its own
/// preferences file, and reads what the scene logs.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected Scene scene;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("RAINSHADOW_PREFS", prefsFile);
        Console.SetOut(log);
        NextRun();
    }

    protected StartupScript s => scene.slideshow;

    protected CameraControlScript b => scene.buttons;

    /// <summary>
    /// A new run of the program: a new scene and its first frame.
    /// </summary>
    protected void NextRun()
    {
        scene = new Scene();
        Engine.Frame();
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.0001f);

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Near(expected.x, actual.x);
        Near(expected.y, actual.y);
        Near(expected.z, actual.z);
    }

    protected static void Near(Quaternion expected, Quaternion actual)
    {
        Near(expected.x, actual.x);
        Near(expected.y, actual.y);
        Near(expected.z, actual.z);
        Near(expected.w, actual.w);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }
}
