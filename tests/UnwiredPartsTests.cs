// Job 32 (shared/jobs.md): the parts no script wires, each run through a short call the way its
// caller would make it, on objects built as the inspector or its caller would build them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google2u;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base for the tests below, which build objects in code the way the inspector would: each object
/// is created with its components, and children are attached before the component under test looks
/// them up.
/// </summary>
public abstract class PartTest : GameTest
{
    /// <summary>A new active object under parent (or at the root) with the component T.</summary>
    protected static T Make<T>(string name, Component parent = null) where T : Component => New(name, parent).gameObject.AddComponent<T>();

    /// <summary>
    /// Returns the Transform so a call can be nested as another object's parent or positioned
    /// straight away. A null parent leaves the object at the scene root.
    /// </summary>
    protected static Transform New(string name, Component parent = null)
    {
        var go = new GameObject(name);
        // Passing false for worldPositionStays keeps the new child's local position at zero and
        // its local scale at one under the parent, so local positions asserted later start from a
        // known origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.transform;
    }
}

public class PartStateMachineTests : PartTest
{
    enum S { Idle, Walk, Run }

    /// <summary>
    /// Runs the state machine on game time. SetState(Walk, 1f, 0.5f) keeps Idle until the 1 s delay
    /// is over, then switches, but holds Walk's start callback for another 0.5 s. That is why
    /// Update can reach Walk before Walk's start has run.
    /// </summary>
    [Fact]
    public void DelayedAndWaitedChangesFollowGameTime()
    {
        var log = new List<string>();
        var sm = new StateMachine<S>();
        // Add takes the start, update and done callbacks in that order, as the logged strings
        // show. Run and Idle only log a start.
        sm.Add(S.Walk, () => log.Add("walk start"), () => log.Add("walk update"), () => log.Add("walk done"));
        sm.Add(S.Run, () => log.Add("run start"));
        sm.Add(S.Idle, () => log.Add("idle start"));

        sm.SetState(S.Idle);                                  // the first state, though crntState starts at it
        Cmd.Frames(0.1f);
        Assert.Equal(new[] { "idle start" }, log);
        log.Clear();
        // Traced: at 0.9 s the state is still Idle, and at 1.1 s it is Walk. Walk's start is due
        // at 1.5 s, which falls inside the next 0.5 s of frames.
        sm.SetState(S.Walk, 1f, 0.5f);
        Cmd.Frames(0.9f);
        Assert.Equal(S.Idle, sm.GetState());
        Cmd.Frames(0.2f);
        Assert.Equal(S.Walk, sm.GetState());                  // after the delay
        sm.Update();
        Assert.Equal(new[] { "walk update" }, log);           // Update goes to it before its Start
        Cmd.Frames(0.5f);
        Assert.Equal("walk start", log.Last());               // Start after the wait

        // CheckAndSetState(from, to) changes state only while the current state equals from. This
        // call passes Idle, so it does nothing.
        sm.CheckAndSetState(S.Idle, S.Run);                   // not in Idle: nothing
        Assert.Equal(S.Walk, sm.GetState());
        sm.CheckAndSetState(S.Walk, S.Run);
        Cmd.Frames(0.1f);
        Assert.Equal(S.Run, sm.GetState());
        // Skip(2) drops "walk update" and "walk start". Leaving Walk logs its done callback before
        // Run's start.
        Assert.Equal(new[] { "walk done", "run start" }, log.Skip(2));

        // A zero delay makes Walk current at once, but its start still waits 0.5 s.
        sm.SetState(S.Walk, 0f, 0.5f);                        // a state waiting for its Start
        sm.SetState(S.Run);                                   // left before the wait ends
        Cmd.Frames(0.6f);
        Assert.Equal(new[] { "walk done", "run start", "walk start" }, log.Skip(4));
    }
}

/// <summary>
/// The rear slider and its fill colour show the change at once, and the other slider eases after
/// it. On a gain the rear jumps and the front eases up. On a loss the front jumps and the rear
/// eases down.
/// </summary>
public class PartStatsBarTests : PartTest
{
    [Fact]
    public void RearBarShowsTheGainOrLossWhileTheFrontEases()
    {
        // resetInspector finds its parts among these children. The Same check below shows rearFill
        // is the Image under rBar's "Fill Area".
        var bar = Make<StatsBarCtrl>("HpStats");
        var rear = Make<Slider>("rBar", bar);
        var fill = Make<Image>("Fill", New("Fill Area", rear));
        Make<Slider>("fBar", bar);
        Make<TextMeshProUGUI>("infoTMP", bar);
        bar.resetInspector();
        Assert.Same(fill, bar.rearFill);

        bar.setMaxVal(100);
        // Passing false sets the value with no easing, so both sliders start from 50 before the
        // eased gain to 80.
        bar.setCrntVal(50, false);
        bar.setCrntVal(80);
        Assert.Equal(80, bar.rearBar.value);
        Assert.Equal(bar.incCol, fill.color);
        // At 0.2 s the front is strictly between 50 and 80. By 0.5 s it has reached 80, so the
        // ease finishes within half a second.
        Cmd.Frames(0.2f);
        Assert.InRange(bar.frontBar.value, 50.1f, 79.9f);     // the front eases up
        Cmd.Frames(0.3f);
        Assert.Equal(80, bar.frontBar.value);

        // A loss to 30 moves the front at once and turns the rear fill to decCol. The rear then
        // eases from 80 down to 30.
        bar.setCrntVal(30);
        Assert.Equal(30, bar.frontBar.value);
        Assert.Equal(bar.decCol, fill.color);
        Cmd.Frames(0.5f);
        Assert.Equal(30, bar.rearBar.value);                  // the rear eases down
        // The gain to 90 starts an ease up. The unanimated 60 that follows has to cancel it, or
        // the front would still climb to 90 during the next 0.5 s.
        bar.setCrntVal(90);
        bar.setCrntVal(60, false);                            // stops the front's ease up
        Cmd.Frames(0.5f);
        Assert.Equal(60, bar.frontBar.value);
        bar.setInfo("30/100");
        Assert.Equal("30/100", bar.infoTMP.text);
    }
}

/// <summary>
/// Toggles under TglParent and CanvasGroups under CGParent are paired by their order, so toggle i
/// shows page i.
/// </summary>
public class PartCGTabTests : PartTest
{
    [Fact]
    public void EachToggleShowsItsGroup()
    {
        var tabs = Make<CGTabCtrl>("Tabs");
        tabs.TglParent = New("TabTgls", tabs);
        tabs.CGParent = New("TabPages", tabs);
        for (int i = 0; i < 2; i++) {
            Make<Toggle>("TabTgl" + i, tabs.TglParent);
            Make<CanvasGroup>("TabPage" + i, tabs.CGParent);
        }
        tabs.resetInspector();
        // A short run of frames lets the tabs apply their starting state before the pages are
        // checked.
        Cmd.Frames(0.1f);
        Assert.False(tabs.CGs[0].gameObject.activeSelf);      // off at the start

        // Clicking TabTgl1 turns it on. Its page becomes active, fully opaque and able to take
        // raycasts, while page 0 stays hidden.
        Do("click TabTgl1");
        Assert.True(tabs.CGs[1].gameObject.activeSelf);
        Assert.Equal(1f, tabs.CGs[1].alpha);
        Assert.True(tabs.CGs[1].blocksRaycasts);
        Assert.False(tabs.CGs[0].gameObject.activeSelf);
        // A second click on the same toggle turns it off and hides its page, so with only these
        // two tabs no page is shown.
        Do("click TabTgl1");
        Assert.False(tabs.CGs[1].gameObject.activeSelf);
    }
}

/// <summary>
/// While pressed, the button holds a scale of 1.04. A pointer up, or leaving the button, returns it
/// to unit scale.
/// </summary>
public class PartBtnAnimTests : PartTest
{
    [Fact]
    public void GrowsWhilePressedAndShrinksOnReleaseOrExit()
    {
        var btn = Make<BtnAnim>("AnimBtn").gameObject;
        PointerInput.Down(btn);
        Cmd.Frames(0.1f);
        Assert.Equal(Vector3.one * 1.04f, btn.transform.localScale);
        PointerInput.Up(btn);
        Cmd.Frames(0.1f);
        Assert.Equal(Vector3.one, btn.transform.localScale);
        PointerInput.Down(btn);
        // Leaving while still pressed also restores the scale, so no pointer up is needed to
        // shrink it.
        PointerInput.Exit(btn);
        Cmd.Frames(0.1f);
        Assert.Equal(Vector3.one, btn.transform.localScale);
    }
}

/// <summary>
/// With no item the button ignores clicks and shows "[empty]". Once setBtn gives it an item,
/// pointer events reach OnClick, OnEnter and OnExit, and the images and texts show the item.
/// </summary>
public class PartEqpBtnTests : PartTest
{
    [Fact]
    public void ShowsItsItemAndPassesPointerEventsOnlyWhenFilled()
    {
        var btn = Make<EqpBtnCtrl>("EqpBtn");
        btn.eqpedImg = Make<Image>("eqpedImg", btn);
        btn.eqpImg = Make<Image>("eqpImg", btn);
        btn.URTMP = Make<TextMeshProUGUI>("URTMP", btn);
        btn.LLTMP = Make<TextMeshProUGUI>("LLTMP", btn);
        int clicks = 0, enters = 0, exits = 0;
        btn.OnClick.Subscribe(_ => clicks++);
        btn.OnEnter.Subscribe(_ => enters++);
        btn.OnExit.Subscribe(_ => exits++);

        // initBtn leaves the button empty. The click below must not reach the OnClick subscriber,
        // and the button's text ends in "[empty]".
        btn.initBtn();
        Do("click EqpBtn");
        Assert.Equal(0, clicks);
        Assert.Equal("[empty]", Look("EqpBtn").Trim().Split(' ').Last());

        // The item is built from EqpData's "Weapon0" row. IsEquiped is set so the equipped marker
        // image is expected to be active.
        var eqp = new ItemAttr();
        eqp.setEqp(EqpData.Instance.GetRow("Weapon0"));
        eqp.IsEquiped = true;
        btn.setBtn(eqp);
        Do("click EqpBtn");
        PointerInput.Enter(btn.gameObject);
        PointerInput.Exit(btn.gameObject);
        // Once filled, each pointer event is passed through exactly once.
        Assert.Equal((1, 1, 1), (clicks, enters, exits));
        Assert.True(btn.eqpedImg.gameObject.activeSelf);
        // The sprite name is "asset" followed by the item's SprID. The upper text shows
        // getDurabilityStr and the lower text shows getSpecStr.
        Assert.Equal("asset" + eqp.SprID, btn.eqpImg.sprite.name);
        Assert.Equal((eqp.getDurabilityStr(), eqp.getSpecStr()), (btn.URTMP.text, btn.LLTMP.text));
    }
}

/// <summary>
/// setBtn writes the given label into iapTMP, and the label shows in quotes in the button's
/// description.
/// </summary>
public class PartIAPBtnTests : PartTest
{
    [Fact]
    public void ShowsThePurchaseLabel()
    {
        var btn = Make<IAPBtnCtrl>("IapBtn");
        btn.iapTMP = Make<TextMeshProUGUI>("IapTMP", btn);
        btn.setBtn("100 stones");
        Assert.Contains("\"100 stones\"", Look("IapBtn"));
    }
}

public class PartLayoutTests : PartTest
{
    [Fact]
    public void LayoutObjPlacesChildrenInColumnsAndRows()
    {
        var layout = Make<LayoutObj>("Layout");
        for (int i = 0; i < 6; i++) New("Cell" + i, layout);
        layout.coef = 2;
        layout.offset = new Vector3(0, 1, 0);
        layout.setLayout();
        // With coef 2 and offset y 1, cell 5 (column 2, row 1) lands at x 2·2 = 4 and z 1·2 = 2,
        // plus the offset's 1 in y. For index 5 to fall in column 2 of row 1, each row must hold
        // three cells.
        Assert.Equal(new Vector3(0, 1, 0), layout.thisChild[0].localPosition);
        Assert.Equal(new Vector3(2, 1, 0), layout.thisChild[1].localPosition);
        Assert.Equal(new Vector3(4, 1, 2), layout.thisChild[5].localPosition);   // column 2, row 1
    }

    [Fact]
    public void OrganizeChildSnapsChildrenToWholeUnitsAtScaleOne()
    {
        // Organize rounds each child's local position to whole units and sets its scale back to
        // one.
        var parent = Make<OrganizeChild>("Organized");
        var a = New("A", parent);
        var b = New("B", parent);
        a.localPosition = new Vector3(1.4f, 2.5f, -0.6f);
        a.localScale = Vector3.one * 3;
        b.localPosition = new Vector3(3.5f, 0.51f, 0);
        parent.Organize();
        // The rounding follows Mathf.Round, which sends halves to the even neighbour: 2.5 becomes
        // 2 while 3.5 becomes 4. Also 1.4 becomes 1, −0.6 becomes −1 and 0.51 becomes 1.
        Assert.Equal(new Vector3(1, 2, -1), a.localPosition);
        Assert.Equal(Vector3.one, a.localScale);
        Assert.Equal(new Vector3(4, 1, 0), b.localPosition);
    }
}

/// <summary>
/// An effect steps through its sprite frames and then destroys itself. Only the call with true
/// shakes the camera and flips the sprite.
/// </summary>
public class PartFxTests : PartTest
{
    [Fact]
    public void FxPlaysItsFramesThenRemovesItselfAndShakesTheCameraOnlyWhenAsked()
    {
        var entity = Mgr<EntityMgr>();
        Transform cam = Camera.main.transform;
        Vector3 camAt = cam.position;
        var shown = new List<float>();
        // The probe records the camera's distance from its starting point at each render. A shake
        // is still caught even though the camera ends where it began.
        Camera.CameraCallback probe = c => shown.Add((c.transform.position - camAt).magnitude);

        // Effect 0 appears under entity.Fx as "fx0". Its frames are traced as fx0_0 at once, fx0_1
        // by 0.25 s and fx0_3 by 0.65 s, and the effect is gone by 0.85 s.
        entity.createFxObj(0, new Vector3(5, 5, 0));
        Transform fx = entity.Fx.Find("fx0");
        var sr = fx.GetComponentInChildren<SpriteRenderer>();
        Camera.onPreRender += probe;
        try {
            Assert.Equal("fx0_0", sr.sprite.name);
            Cmd.Frames(0.25f);
            Assert.Equal("fx0_1", sr.sprite.name);
            Cmd.Frames(0.4f);
            Assert.Equal("fx0_3", sr.sprite.name);
            Assert.All(shown, d => Assert.Equal(0f, d));          // no shake
            Cmd.Frames(0.2f);
            // Unity overloads == on objects, so a destroyed Transform compares equal to null even
            // though the reference is still held.
            Assert.True(fx == null);                              // removed itself

            Camera.onPreRender -= probe;
            // The true argument yields a flipped sprite and a shake whose largest offset lies
            // between 0.05 and 0.1. After one second the camera is back at its start and entity.Fx
            // has no children.
            entity.createFxObj(1, Vector3.zero, true);
            Camera.onPreRender += probe;
            Assert.True(entity.Fx.Find("fx1").GetComponentInChildren<SpriteRenderer>().flipX);
            Cmd.Frames(1f);
            Assert.InRange(shown.Max(), 0.05f, 0.1f);            // the camera shook
            Assert.Equal(camAt, cam.position);                    // and is back
            Assert.Equal(0, entity.Fx.childCount);
        } finally { Camera.onPreRender -= probe; }
    }
}

public class PartActorImgTests : PartTest
{
    [Fact]
    public void ShowHideAndShake()
    {
        var actor = Make<ActorImgCtrl>("Actor");
        actor.actorSpr = Make<Image>("ActorSpr", actor);
        // setSpr gets a copy made by ToList, and after 1 s the idle animation has moved past
        // idle0.
        actor.idle = Enumerable.Range(0, 4).Select(i => new Sprite { name = "idle" + i }).ToList();
        actor.setSpr(actor.idle.ToList());
        Cmd.Frames(1f);
        Assert.NotEqual("idle0", actor.actorSpr.sprite.name);          // idling

        // hideActor fades the alpha over about 0.5 s, then deactivates the object and puts the
        // colour back to white, so the next show starts opaque.
        actor.hideActor();
        Cmd.Frames(0.2f);
        Assert.InRange(actor.actorSpr.color.a, 0.01f, 0.99f);           // fading
        Cmd.Frames(0.3f);
        Assert.False(actor.gameObject.activeSelf);
        Assert.Equal(Color.white, actor.actorSpr.color);
        actor.showActor();
        Assert.Contains("Actor: [idle", Look("Actor"));
        actor.hideActor();
        Cmd.Frames(0.2f);
        // Calling showActor midway through the fade cancels it. After the rest of the fade time
        // the actor is still active and fully white.
        actor.showActor();                                    // while the fade runs
        Cmd.Frames(0.3f);
        Assert.True(actor.gameObject.activeSelf);
        Assert.Equal(Color.white, actor.actorSpr.color);

        // shakeActor moves actorSpr along x and returns it to zero within 0.5 s.
        actor.shakeActor();
        Cmd.Frames(0.1f);
        Assert.NotEqual(0f, actor.actorSpr.transform.localPosition.x);  // shaking
        Cmd.Frames(0.4f);
        Assert.Equal(Vector3.zero, actor.actorSpr.transform.localPosition);
    }
}

public class PartWillSaveTests : PartTest
{
    [Fact]
    public void CloneAttrImplCopiesDeeply()
    {
        // Clone must copy deeply. b gets its own list, and the check below finds b's first element
        // nowhere in a's list, so the elements are not shared.
        var a = new CloneAttrImpl { testID = 7, xxxList = new List<CloneAttrImpl.TestAttr> { new CloneAttrImpl.TestAttr(), new CloneAttrImpl.TestAttr() } };
        CloneAttrImpl b = a.Clone();
        Assert.Equal(7, b.testID);
        Assert.NotSame(a.xxxList, b.xxxList);
        Assert.Equal(2, b.xxxList.Count);
        Assert.DoesNotContain(b.xxxList[0], a.xxxList);
    }

    [Fact]
    public void DigMazeImplCarvesATreeOfPassagesOnOddCells()
    {
        // In a 7×7 grid the 3×3 odd cells are rooms, the even/even cells are pillars, and the
        // border is wall.
        int[,] maze = Make<DigMazeImpl>("Maze").createMaze(7, 7);
        var open = new List<(int x, int y)>();
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++) {
                if (x == 0 || y == 0 || x == 6 || y == 6) Assert.Equal(1, maze[x, y]);   // outer wall
                if (x % 2 == 1 && y % 2 == 1) Assert.Equal(0, maze[x, y]);                // every room reached
                if (x % 2 == 0 && y % 2 == 0) Assert.Equal(1, maze[x, y]);                // pillars stay
                if (maze[x, y] == 0) open.Add((x, y));
            }
        // Nine rooms joined without a loop need exactly eight opened wall cells between them, so 9
        // + 8 = 17 open cells. Any extra opening would make a loop.
        Assert.Equal(9 + 8, open.Count);                                                    // 9 rooms, 8 links: no loop
    }

    [Fact]
    public void EnterClickImplRepublishesEnterAndClickAndSwitchesItsToggle()
    {
        var tgl = Make<Toggle>("EnterClickTgl");
        var impl = tgl.gameObject.AddComponent<EnterClickImpl>();
        int enters = 0, clicks = 0;
        impl.OnEnter.Subscribe(_ => enters++);
        impl.OnClick.Subscribe(_ => clicks++);
        PointerInput.Enter(tgl.gameObject);
        Do("click EnterClickTgl");
        Assert.Equal((1, 1), (enters, clicks));
        // switchTglFlag(false) turns the host Toggle's isOn off.
        impl.switchTglFlag(false);
        Assert.False(tgl.isOn);
    }

    [Fact]
    public void IapStoneImplSpendsPaidStonesFirst()
    {
        // stoneNum is [free, paid]: after adding 3 paid and 5 free it reads {5, 3}. Spending 9 of
        // the 8 stones fails and changes nothing. Spending 4 takes the 3 paid first and then 1
        // free, giving {4, 0}.
        var stones = Make<IapStoneImpl>("Stones");
        stones.addIAPStone(3);
        stones.addFreeStone(5);
        Assert.False(stones.cnsmStone(9));
        Assert.Equal(new[] { 5, 3 }, stones.stoneNum);
        Assert.True(stones.cnsmStone(4));
        Assert.Equal(new[] { 4, 0 }, stones.stoneNum);
        Assert.True(stones.cnsmStone(4));
        Assert.Equal(new[] { 0, 0 }, stones.stoneNum);
    }

    [Fact]
    public void LogTextImplKeepsFiveLinesNewestLastOrFirst()
    {
        // Log puts the newest line last and ends the text with a newline. Log2 puts the newest
        // first. clearLog empties the text.
        var log = Make<LogTextImpl>("LogText");
        log.logTMP = log.gameObject.AddComponent<TextMeshProUGUI>();
        log.Log("a");
        log.Log("b");
        Assert.Equal("\n\n\na\nb\n", log.logTMP.text);
        log.Log2("c");
        Assert.Equal("c\n\n\n\na", log.logTMP.text);
        log.clearLog();
        Assert.Equal("", log.logTMP.text);
    }

    [Fact]
    public void LongPressImplTellsALongPressFromAShortOne()
    {
        var presses = new List<bool>();
        Make<LongPressImpl>("LongPressBtn").OnLongPress.Subscribe(presses.Add);
        // A 0.5 s press reports false and a 0.7 s press reports true, so the long-press threshold
        // lies between the two.
        Do("press LongPressBtn 0.5");
        Do("press LongPressBtn 0.7");
        Assert.Equal(new[] { false, true }, presses);
    }

    [Fact]
    public void LvUpImplCarriesExpOverSeveralLevels()
    {
        // Traced: 350 ≥ 100 gives level 2 with 250 left and a next cost of 200. Then 250 ≥ 200
        // gives level 3 with 50 left and a next cost of 300. 50 < 300 stops the loop.
        var lv = new LvUpImpl { crntLv = 1, nextExp = 100 };
        lv.addExp(350);
        Assert.Equal((3, 50, 300), (lv.crntLv, lv.crntExp, lv.nextExp));
    }

    [Fact]
    public void PositionConversionImplPutsTheUiOverItsTarget()
    {
        // In both overlay and camera modes the label ends 1.5 units above the target's (3, 4, 0).
        // The canvas sitting at x 10 does not shift it.
        var conv = Make<PositionConversionImpl>("Conv");
        conv.target = New("Target");
        conv.target.position = new Vector3(3, 4, 0);
        conv.canvas = (RectTransform)New("CamCanvas");
        conv.canvas.position = new Vector3(10, 0, 0);
        conv.ugui = (RectTransform)New("Label", conv.canvas);
        conv.setUguiOnTargetWhenOverlay();
        Assert.Equal(new Vector3(3, 5.5f, 0), conv.ugui.position);
        conv.ugui.position = Vector3.zero;
        conv.setUguiOnTargetWhenCamera();
        Assert.Equal(new Vector3(3, 5.5f, 0), conv.ugui.position);
    }

    [Fact]
    public void ReferAttrListImplKeepsTheRangeInsideTheList()
    {
        // referAttrList(start, count) clips the count to the list's end: (3, 10) yields only d and
        // e. A start that is past the end or negative, or a count of zero, yields an empty result.
        var refer = new ReferAttrListImpl { strList = { "a", "b", "c", "d", "e" } };
        Assert.Equal(new[] { "d", "e" }, refer.referAttrList(3, 10));
        Assert.Equal(new[] { "b", "c" }, refer.referAttrList(1, 2));
        Assert.Empty(refer.referAttrList(5, 1));
        Assert.Empty(refer.referAttrList(-1, 1));
        Assert.Empty(refer.referAttrList(0, 0));
    }

    [Fact]
    public void TglSecondClickImplTellsASecondClick()
    {
        // Clicking the same toggle twice reports false for the first click and true for the
        // second.
        var tgl = Make<Toggle>("SecondTgl");
        var clicks = new List<bool>();
        tgl.gameObject.AddComponent<TglSecondClickImpl>().OnSecondClick.Subscribe(clicks.Add);
        Do("click SecondTgl", "click SecondTgl");
        Assert.Equal(new[] { false, true }, clicks);
    }

    [Fact]
    public void UpgradeImplRaisesLevelsInTheCallersArraysUpToTheirMax()
    {
        // setImpl keeps the caller's arrays, so doUpgrade raises crnt in place. Index 0 goes from
        // 0 to 1 and then stops at its max of 1. Index 1 is already at its max. Indexes 2 and −1
        // fall outside the arrays and return false without changing anything.
        int[] crnt = { 0, 1 }, max = { 1, 1 };
        var ug = new UpgradeImpl();
        ug.setImpl(2, crnt, max);
        Assert.True(ug.doUpgrade(0));
        Assert.Equal(1, crnt[0]);
        Assert.False(ug.doUpgrade(0));
        Assert.False(ug.doUpgrade(1));
        Assert.False(ug.doUpgrade(2));
        Assert.False(ug.doUpgrade(-1));
        Assert.Equal(new[] { 1, 1 }, crnt);
    }
}

public class PartUniqueGameLogicTests : PartTest
{
    [Fact]
    public void SpawnsRemovesParentsAndScalesOnceASecondAfterThree()
    {
        // The prefabs sit under an inactive parent so they never run in the scene. The finally
        // block empties the static arrays so later tests start clean.
        var prefabs = New("UniquePrefabs");
        prefabs.gameObject.SetActive(false);
        UniqueObjectManager.Prefabs = new[] { New("Cube", prefabs).gameObject, New("Ball", prefabs).gameObject };
        UniqueObjectManager.SceneObjects = new[] { New("Rock").gameObject };
        try {
            Make<UniqueGameLogic>("UniqueLogic");
            // Nothing is created before 3 s. At 3.1 s one object exists, and Rock's scale has
            // shrunk below Vector3.one's magnitude of about 1.73.
            Cmd.Frames(2.9f);
            Assert.Empty(UniqueObjectManager.CreatedObjects);
            Assert.Equal(Vector3.one, UniqueObjectManager.SceneObjects[0].transform.localScale);
            Cmd.Frames(0.2f);
            Assert.Single(UniqueObjectManager.CreatedObjects);
            Vector3 s = UniqueObjectManager.SceneObjects[0].transform.localScale;
            Assert.NotEqual(Vector3.one, s);
            Assert.True(s.magnitude <= 1f);
            // With one spawn a second from 3 s, the ticks at 3 through 9 give 7 objects by 9.1 s.
            Cmd.Frames(6f);
            List<GameObject> made = UniqueObjectManager.CreatedObjects;
            Assert.Equal(7, made.Count);
            // The first object created is parented under one of the later ones, and the seventh
            // lies within 10 units of the origin.
            Assert.Contains(made[0].transform.parent.gameObject, made.Skip(1));
            Assert.True(made[6].transform.position.magnitude <= 10f);
            Cmd.Frames(8f);
            // By 17.1 s fifteen spawns have been due, yet only 9 or 10 objects remain, so objects
            // are also removed over time.
            Assert.InRange(UniqueObjectManager.CreatedObjects.Count, 9, 10);
        } finally {
            UniqueObjectManager.Prefabs = new GameObject[0];
            UniqueObjectManager.SceneObjects = new GameObject[0];
        }
    }
}

public class PartSaveMgrTests : PartTest
{
    [Fact]
    public void IdleTimeIsTheRewoundGapCappedAtEightHours()
    {
        // idleTime is private, so the test reads it through reflection.
        var save = Mgr<SaveMgr>();
        var idle = typeof(SaveMgr).GetField("idleTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // debugSaveCrntTime(3600) sets the saved time an hour back, so checkIdleTime measures a
        // gap of about 3600 s, with 2 s allowed for slack.
        save.debugSaveCrntTime(3600);
        save.checkIdleTime();
        Assert.InRange((int)idle.GetValue(save), 3600, 3602);
        // An immediate second check measures close to 0, so each check also stores the current
        // time.
        save.checkIdleTime();
        Assert.InRange((int)idle.GetValue(save), 0, 2);
        // A gap of 40000 s is above the cap, so idleTime is clamped to maxIdleTime.
        save.debugSaveCrntTime(40000);
        save.checkIdleTime();
        Assert.Equal(SaveMgr.maxIdleTime, (int)idle.GetValue(save));
    }

    [Fact]
    public void ReviewFlagIsSavedAndSurvivesARestart()
    {
        // The flag starts false, is saved, and still reads true after Start() runs the game again.
        Assert.False(Mgr<SaveMgr>().getReviewFlag());
        Mgr<SaveMgr>().saveReviewFlag();
        Start();
        Assert.True(Mgr<SaveMgr>().getReviewFlag());
    }

    [Fact]
    public void ReferRxSaveDataLogsTheTagInEverySlot()
    {
        Mgr<PlayerMgr>().playTime = 12;
        Mgr<SaveMgr>().safeSave();                            // after a first start, slot 1
        // Frames run after safeSave before the saved slots are read back.
        Cmd.Frames(0.5f);
        var log = new StringWriter();
        TextWriter stderr = System.Console.Error;
        // referRxSaveData writes to standard error, so the test swaps in a StringWriter and
        // restores the old writer in finally. Removing "\r" lets the expected text match on any
        // line-ending convention.
        System.Console.SetError(log);
        try { Mgr<SaveMgr>().referRxSaveData<int>("playTime"); } finally { System.Console.SetError(stderr); }
        Assert.Contains("playTime\nslot0 : not exist.\nslot1 : 12\nslot2 : not exist.", log.ToString().Replace("\r", ""));
    }
}

public class PartAdMgrTests : PartTest
{
    [Fact]
    public void ShowVideoAdPlaysAUnityAdsVideo()
    {
        bool started = false;
        // Said captures the output written while the action runs. showVideoAd returns true when
        // the video starts.
        string said = Said(() => started = Mgr<AdMgr>().showVideoAd());
        Assert.True(started);
        Assert.Contains("[ad] video shown (rewardedVideo)", said);
    }
}
