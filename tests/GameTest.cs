// The base of the tests: each test gets a fresh scene, built as the host builds it, its own data
// folder and a fixed seed, and plays it through the host's typed commands and frame loop.
using System;
using System.IO;
using Google2u;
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

    protected DngnMgr Dngn => Mgr<DngnMgr>();
    protected PlayerMgr Player => Mgr<PlayerMgr>();

    /// <summary>Title, dungeon 0 without a perk, how-to closed.</summary>
    protected void Run() => Do("click StartPnl", "click MenuTile8", "click EnterBtn", "click HowToJaCloseBtn");

    /// <summary>Takes every enemy off the floor so that only the test's own act.</summary>
    protected void Calm() => Dngn.tileAttrs.ForEach(t => t.removeEnemy());

    /// <summary>Lays tile i out anew (plain ground by default) and redraws it.</summary>
    protected TileAttr Lay(int i, int gnd = 0, int grs = 0, ItemAttr obj = null, EnemyAttr enm = null)
    {
        Dngn.tileAttrs[i].setTile(gnd, obj, enm, grs);
        Dngn.tilePnl.tileBtns[i].setBtn(Dngn.tileAttrs[i]);
        return Dngn.tileAttrs[i];
    }

    /// <summary>Lays the floor's stair tile bare and gives the tap that takes it.</summary>
    protected string Stair()
    {
        int stair = Dngn.tileAttrs.FindIndex(t => t.HasStair);
        Lay(stair, (int)GroundType.stair);
        return "click Tile" + stair;
    }

    /// <summary>An item of the item table (a container gets 4 slots), given to the hero when asked.</summary>
    protected ItemAttr Item(string id, bool give = true)
    {
        ItemDataRow row = ItemData.Instance.GetRow(id);
        ItemAttr ia = row._itemType == "cntn" ? new CntnAttr { maxCntnSize = 4 } : new ItemAttr();
        ia.setItemAttr(row, 1);
        if (give) Player.addItemToInv(ia);
        return ia;
    }

    protected static EnemyAttr Enemy(string id, int hp = 0)
    {
        var e = new EnemyAttr();
        e.setEnemy(EnemyData.Instance.GetRow(id));
        if (hp > 0) e.mhp = e.chp = hp;
        return e;
    }

    /// <summary>What the program writes to the console (the ad stand-in's lines) while the commands run.</summary>
    protected string Console(params string[] lines) => Said(() => Do(lines));

    protected static string Said(Action act)
    {
        TextWriter old = System.Console.Out;
        var sw = new StringWriter();
        System.Console.SetOut(sw);
        try { act(); } finally { System.Console.SetOut(old); }
        return sw.ToString();
    }

    public void Dispose()
    {
        FrameLoop.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
