// The base of the tests: each test gets a fresh scene, built as the host builds it, its own data
// folder and a fixed seed, and plays it through the host's typed commands and frame loop.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    protected Commands Cmd;

    protected GameTest(int seed = 1)
    {
        Directory.CreateDirectory(Data);
        Start(seed);
    }

    /// <summary>Starts the program again on the same data folder, as a new launch would.</summary>
    protected void Start(int seed = 1)
    {
        FrameLoop.Reset();
        Application.persistentDataPath = Data;
        UnityEngine.Random.InitState(seed);
        SceneBuilder.Build();
        Cmd = new Commands(Output);
        Cmd.Frames(1f);
    }

    /// <summary>Runs typed commands, one a line; fails on one the host reports as not done.</summary>
    protected void Do(params string[] lines)
    {
        foreach (string line in lines) {
            int before = Output.GetStringBuilder().Length;
            Cmd.Execute(line);
            string said = Output.ToString().Substring(before);
            Assert.False(said.Contains("takes no pointer event") || said.Contains("no object '"), said);
        }
    }

    protected string Look(string name = null) => Cmd.Look(name);

    protected static T Mgr<T>() where T : MonoBehaviourWithInit => SingletonMonoBehaviour<T>.Instance;

    protected static GameObject Obj(string name) => Commands.Find(name, out _);

    public void Dispose()
    {
        FrameLoop.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
