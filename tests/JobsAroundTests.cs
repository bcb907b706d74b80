// Jobs 29–31 (shared/jobs.md): messages and log over game time, sound, the debug menu.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public abstract class JobAroundTest : GameTest
{
    /// <summary>A click as the host's, followed by fewer frames than its second, to catch what lasts less.</summary>
    protected void Tap(string name, float seconds)
    {
        // The object's name is the failure message when the click is not taken.
        Assert.True(PointerInput.Click(Obj(name)), name);
        Cmd.Frames(seconds);
    }

    /// <summary>Leaves grass (of one kind) only on the given tiles.</summary>
    protected static void GrassOn(params int[] tiles)
    {
        var attrs = Mgr<DngnMgr>().tileAttrs;
        // Every tile outside the list loses its grass, so the cuts and sounds in these tests come
        // only from the named tiles.
        for (int i = 0; i < attrs.Count; i++) attrs[i].grs = tiles.Contains(i) ? 1 : 0;
    }
}

public class JobMessagesTests : JobAroundTest
{
    [Fact]
    public void BannersSlideAndEndOnTapPopupsRiseAndVanishLogLinesComeOneByOne()
    {
        Run();
        Assert.Contains("seen FloorMsg: \"草原 - 初级 1F\"", Look());

        // Tapping tile 0 with grass on tiles 0 to 4 cuts five at once, giving a five-cut combo
        // banner and five popups.
        GrassOn(0, 1, 2, 3, 4);
        Tap("Tile0", 0.1f);
        Transform combo = Obj("ComboMsgImg").transform, popups = Mgr<EntityMgr>().Popups;
        Assert.Contains("\"5连\"", Look("ComboMsg"));
        Assert.InRange(combo.localPosition.x, 0.5f, 9.9f);                // sliding in
        Assert.Equal(5, popups.childCount);
        float y0 = popups.GetChild(0).localPosition.y;
        // At 0.6 s the banner rests at zero and the first popup has risen more than 16 units. At
        // 1.2 s all popups are gone and the banner is hidden.
        Cmd.Frames(0.5f);
        Assert.Equal(Vector3.zero, combo.localPosition);
        Assert.True(popups.GetChild(0).localPosition.y > y0 + 16);         // rising
        Cmd.Frames(0.6f);
        Assert.Equal(0, popups.childCount);                                // vanished
        Assert.False(Obj("ComboMsg").activeSelf);                          // slid out and hid

        // The alert is left for half a second, then a tap with no extra frames must hide it.
        Mgr<ViewMgr>().showAlartMsg("alert");
        Cmd.Frames(0.5f);
        Assert.Contains("\"alert\"", Look("AlartMsg"));
        Tap("AlartMsg", 0f);
        Assert.False(Obj("AlartMsg").activeSelf);                          // a tap ends it early

        // The first living enemy's tile loses its grass, so tapping it writes log lines.
        int enemy = Mgr<DngnMgr>().tileAttrs.FindIndex(t => t.EnemyIsAlive);
        Mgr<DngnMgr>().tileAttrs[enemy].grs = 0;
        Tap("Tile" + enemy, 0.1f);
        string first = Look("NewLogTMP");
        Assert.DoesNotContain(first.Trim(), Look("OldLogTMP"));
        Cmd.Frames(0.3f);
        Assert.NotEqual(first, Look("NewLogTMP"));                         // the next line 0.3 s later
        // first.Split('"')[1] is the text between the first pair of quotes in that look.
        Assert.Contains(first.Split('"')[1], Look("OldLogTMP"));           // the first moved up
    }
}

public class JobSoundTests : JobAroundTest
{
    /// <summary>
    /// Counts the effect sources, named SE followed by one digit, that are playing the given clip
    /// in a look.
    /// </summary>
    static int Playing(string look, string clip) => Regex.Matches(look, "audio SE\\d: " + clip).Count;

    [Fact]
    public void BgmFadesToTheDungeonsTrackAndEffectsShareAThrottledPool()
    {
        AudioSource bgm = Obj("BGM").GetComponent<AudioSource>();
        Assert.Contains("audio BGM: bgm0", Look());
        Mgr<DngnMgr>().dngnUnlockFlgs[1] = 1;
        Do("click StartPnl", "click MenuTile10");
        Tap("EnterBtn", 0.6f);                                 // the panel fades 0.4 s first
        Assert.Equal("bgm0", bgm.clip.name);
        Assert.InRange(bgm.volume, 0.01f, 0.45f);                          // the old track fades out
        Cmd.Frames(0.3f);
        Assert.Contains("audio BGM: bgm1", Look());
        Assert.Equal(0.5f, bgm.volume);                                    // the new one at the set volume

        // The first tap cuts tiles 0 to 4 together, and tile 20 is cut on its own 0.05 s later.
        GrassOn(0, 1, 2, 3, 4, 20);
        Tap("Tile0", 0.05f);
        Assert.Equal(1, Playing(Look(), "sound4"));                        // five cuts in one frame: one sound
        Tap("Tile20", 0.05f);
        Assert.Equal(2, Playing(Look(), "sound4"));                        // a later one takes the next source
        // Half a second later no effect source is playing anything.
        Cmd.Frames(0.5f);
        Assert.Equal(0, Playing(Look(), "sound"));
    }
}

public class JobDebugMenuTests : JobAroundTest
{
    [Fact]
    public void SwitchesShowTheRowsAndEachActionDoesWhatItsNameSays()
    {
        // The test rows are absent until both switches are clicked.
        Assert.DoesNotContain("Btn0", Look("Debug"));
        Do("click DebugSwitchBtn", "click TestSwitchBtn");
        string rows = Look("Debug");
        // The names appear in the order DebugBtn0 to 2, then TestBtn0 to 8, which is how the
        // clicks below use them.
        foreach (string n in "backToTitle showBanner deleteData gotoNextFloor refreshFloor enterDoor addRandomItem addEXP immunity addBooks initInv unlockAllChar".Split(' '))
            Assert.Contains("\"" + n + "\"", rows);

        Run();
        Do("click TestBtn0", "click TestBtn2");                                // next floor, door
        TileAttr before = Mgr<DngnMgr>().tileAttrs[0];
        Do("click TestBtn1");                                                  // new floor
        Assert.Contains("\"2F - 1\"", Look("FloorTMP"));
        // A refreshed floor has new tile objects, so the old tile 0 is no longer in the list.
        Assert.DoesNotContain(before, Mgr<DngnMgr>().tileAttrs);
        Assert.Contains("seen FloorMsg: \"草原 - 初级 2F - Side1\"", Look());
        Do("click TestBtn3", "click TestBtn6");                                // random item, identify book
        Assert.Equal(2, Mgr<PlayerMgr>().itemList.Count);
        Assert.Equal(ItemType.identify, Mgr<PlayerMgr>().itemList[1].itemType);
        Do("click TestBtn7");                                                  // empty inventory
        Assert.Equal(8, Regex.Matches(Look("Inv"), "\\[empty\\]").Count);
        Do("click TestBtn4", "click TestBtn5");                                // exp, immunity
        Assert.Contains("\"Lv 2\"", Look("LvTMP"));
        string hp = Look("HpTMP"), seen = Look();
        Assert.Contains("seen AlartMsg: \"Level up\"", seen);
        Assert.Contains("seen AlartMsg: \"Immunity:True\"", seen);
        var hit = new AtkAttr();
        hit.setDmg(100);
        // With immunity on, 100 damage leaves the hp text as it was.
        Mgr<PlayerMgr>().giveDmgToPlayer(hit);
        Assert.Equal(hp, Look("HpTMP"));

        // Two clicks turn the banner off and on again. The output shows it shown again, and the
        // alert reported it off.
        Assert.Contains("[ad] banner shown", Console("click DebugBtn1", "click DebugBtn1"));   // banner off, on
        Assert.Contains("seen AlartMsg: \"bannerIsOn:False\"", Look());

        Do("click TestBtn8", "click DebugBtn0");                               // unlock heroes, back to title
        Assert.Contains("[title]", Look("StartPnl"));
        Do("click StartPnl", "click CharChangeBtn");
        // With all heroes unlocked, none of the hero buttons is drawn black.
        Assert.DoesNotContain("black", Look("CharBtns"));

        Mgr<SaveMgr>().safeSave();
        Cmd.Frames(0.5f);
        // A save puts files in the data folder. Delete data empties the folder and asks the
        // application to quit.
        Assert.NotEmpty(Directory.GetFiles(Data));
        Do("click DebugBtn2");                                                 // delete data, quit
        Assert.Empty(Directory.GetFiles(Data));
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void DeleteDataAlsoDeletesTheSavedRun()
    {
        Run();
        // Deleting data from inside a run also removes the continue data.
        Do(Stair(), "click DebugSwitchBtn", "click DebugBtn2");
        Assert.False(Mgr<SaveMgr>().hasContinueData());
    }
}
