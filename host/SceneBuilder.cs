// The game's scene, built in code the way its scene file would hold it (the file itself is not
// written): the managers, the canvas with every panel, button and list the scripts read, the
// prefabs EntityMgr copies, and blank placeholder art and sound named after their list and index.
// Everything is built under inactive roots, filled, then activated, so Awake sees a filled scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Google2u;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the whole running scene from code in one call. Build makes four inactive roots and adds
/// every manager under Managers. It fills DBMgr's art lists and AudioMgr's clips first, then
/// creates each UI panel under Canvas and stores the new components straight into the managers' and
/// controllers' fields, and last builds the prefabs EntityMgr copies. The small helpers (Obj, Add,
/// Img, Tmp, Btn, InvBtn, Actor and others) each create one named child and return the component
/// the caller keeps. The static db field shares the DBMgr being built with the helpers that need
/// sprites, and private fields are reached through the reflection helper Set.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// DngnTiles is Columns squared (7 × 7 = 49). ActorFrames is both the minimum frame count of
    /// every actor sprite list and the frame count of each effect prefab.
    /// </summary>
    public const int Columns = 7, DngnTiles = 49, MenuTiles = 42, MenuLabels = 9, InvSlots = 8,
        CntnSlots = 8, PanelSlots = 3, PerkBtns = 3, Heroes = 8, Packs = 5, DebugBtns = 3, TestBtns = 9, SfxPool = 4, ActorFrames = 4;

    /// <summary>
    /// Set near the start of each Build and read by FillDB, InvBtn and CharBtn. After Build returns
    /// it still points at the last scene's DBMgr.
    /// </summary>
    static DBMgr db; // art lists of the scene being built

    /// <summary>Builds and activates the scene. Call FrameLoop.Reset() first to replace an old one.</summary>
    public static void Build()
    {
        // Each root has no parent. Prefabs is the one root that Build never activates.
        GameObject camRoot = Root("Main Camera"), mgrRoot = Root("Managers"), canvasRoot = Root("Canvas"), prefabs = Root("Prefabs");
        camRoot.AddComponent<Camera>();
        canvasRoot.AddComponent<Canvas>();
        Transform mg = mgrRoot.transform, cv = canvasRoot.transform;

        // Managers are added before any UI so that later steps can assign UI objects into their
        // fields.
        var game = Add<GameMgr>(mg, "GameMgr");
        var view = Add<ViewMgr>(mg, "ViewMgr");
        var dngn = Add<DngnMgr>(mg, "DngnMgr");
        var player = Add<PlayerMgr>(mg, "PlayerMgr");
        Add<SaveMgr>(mg, "SaveMgr");
        var audio = Add<AudioMgr>(mg, "AudioMgr");
        Add<AdMgr>(mg, "AdMgr");
        var iap = Add<IAPMgr>(mg, "IAPMgr");
        var entity = Add<EntityMgr>(mg, "EntityMgr");
        db = Add<DBMgr>(mg, "DBMgr");
        var debug = Add<DebugMgr>(mg, "DebugMgr");
        // Must come after db is set and before the first Img, InvBtn, CharBtn or Actor call that
        // reads db's lists, such as GroundSpr for the first menu tile.
        FillDB();
        // Writes AudioMgr's clip arrays and sources by field name, so they are in place before
        // mgrRoot is activated.
        FillAudio(audio);

        // Main menu: tiles, labels, stones, hero picker.
        Transform menu = Obj(cv, "MainMenu").transform;
        view.mainMenu = menu.gameObject;
        var menuPnl = Add<MenuTilePnlCtrl>(menu, "MenuTiles");
        menuPnl.menuTileBtnParent = Obj(menuPnl.transform, "MenuTileBtns").transform;
        for (int i = 0; i < MenuTiles; i++) {
            var b = Add<MenuTileBtnCtrl>(menuPnl.menuTileBtnParent, "MenuTile" + i);
            // Every menu tile starts with ground sprite 0, a hidden exit sprite 0 and a hidden
            // object sprite.
            b.groundImg = Img(b.transform, "groundImg", db.GroundSpr[0]);
            b.stairImg = Img(b.transform, "stairImg", db.ExitSpr[0], false);
            b.objImg = Img(b.transform, "objImg", Spr("menuObj"), false);
            // Grass alternates by index: tile 0 gets GrassSpr[0], tile 1 GrassSpr[1], tile 2
            // GrassSpr[0] again, so GrassSpr[2] is never used here.
            b.grassImg = Img(b.transform, "grassImg", db.GrassSpr[i % 2]);
            menuPnl.menuTileBtns.Add(b);
        }
        menuPnl.labelTMPParent = Obj(menuPnl.transform, "Labels").transform;
        for (int i = 0; i < MenuLabels; i++) menuPnl.labelTMPs.Add(Tmp(menuPnl.labelTMPParent, "Label" + i, "", false));
        view.menuTileParent = menuPnl.menuTileBtnParent;
        // Taken after the loop, so view.menuTilePos[i] is the transform of MenuTile i in creation
        // order. Taken before the loop, the list would be empty.
        view.menuTilePos = Children(menuPnl.menuTileBtnParent);
        view.menuTilePnl = menuPnl;
        player.stoneTMP = Tmp(menu, "StoneTMP", "");
        // The money label starts hidden, while the stone label is shown.
        player.moneyTMP = Tmp(menu, "MoneyTMP", "", false);

        var charSel = Add<CharSelPnlCtrl>(menu, "CharSel");
        // Shows hero 0's face sprite. CharBtn reads that sprite from db, so the hero buttons also
        // depend on FillDB.
        charSel.crntCharBtn = CharBtn(charSel.transform, "CrntCharBtn", 0);
        charSel.charChangeBtn = Btn(charSel.transform, "CharChangeBtn", "Change");
        // CharPicker is a plain inactive GameObject stored as bgImg. The picker image, name label,
        // all-hero buttons and OK button live under it, so they appear only when it is switched
        // on.
        charSel.bgImg = Obj(charSel.transform, "CharPicker", false);
        charSel.charImg = Actor(charSel.bgImg.transform, "PickerCharImg", db.charSpr[0].List);
        charSel.charTMP = Tmp(charSel.bgImg.transform, "CharTMP", "");
        charSel.allCharBtnParent = Obj(charSel.bgImg.transform, "CharBtns").transform;
        // Button i shows hero i's face, for i = 0 up to Heroes - 1 = 7.
        for (int i = 0; i < Heroes; i++) charSel.allCharBtns.Add(CharBtn(charSel.allCharBtnParent, "CharBtn" + i, i));
        charSel.okBtn = Btn(charSel.bgImg.transform, "CharOkBtn", "OK");

        // The dungeon: a 7-column grid of 49 tiles.
        GameObject dngnTiles = Obj(cv, "Dngn");
        dngn.DngnTiles = dngnTiles;
        var tilePnl = Add<TilePnlCtrl>(dngnTiles.transform, "Tiles");
        tilePnl.thisCG = tilePnl.gameObject.AddComponent<CanvasGroup>();
        tilePnl.gameObject.AddComponent<GridLayoutGroup>().constraintCount = Columns;
        // The panel itself is the tile parent, so its children are exactly the 49 tiles.
        tilePnl.tileBtnParent = tilePnl.transform;
        for (int i = 0; i < DngnTiles; i++) {
            var t = Add<TileBtnCtrl>(tilePnl.transform, "Tile" + i);
            // tileID equals the child index, so tilePnl.tileBtns[i], view.dngnTilePos[i] and the
            // tile whose tileID is i are the same object.
            t.tileID = i;
            t.groundImg = Img(t.transform, "groundImg", db.GroundSpr[0]);
            // The liquid effect sits on the ground image's object, not on the tile's.
            t.liquid = t.groundImg.gameObject.AddComponent<_2dxFX_Liquid>();
            t.exitImg = Img(t.transform, "exitImg", null, false);
            t.objImg = Img(t.transform, "objImg", null, false);
            // Enemy images start hidden, with enemy sprite list 0 as idle frames. Actor puts the
            // first of those frames on its actorSpr child.
            t.enemyImg = Actor(t.transform, "enemyImg", db.enemySpr[0].List, false);
            // Each enemy image gets its own Canvas whose sorting order equals the tile index, from
            // 0 for tile 0 up to 48 for tile 48.
            t.enemyImg.gameObject.AddComponent<Canvas>().sortingOrder = i;
            t.grassImg = Img(t.transform, "grassImg", null, false);
            t.URTMP = Tmp(t.transform, "URTMP", "");
            t.LLTMP = Tmp(t.transform, "LLTMP", "");
            tilePnl.tileBtns.Add(t);
        }
        dngn.tilePnl = tilePnl;
        view.dngnTileParent = tilePnl.transform;
        // Collected after all 49 tiles exist, in sibling order 0 to 48.
        view.dngnTilePos = Children(tilePnl.transform);

        // The run's UI: floor, stats, log, wait button, inventory and the item panels.
        Transform ui = Obj(cv, "DngnUIs").transform;
        dngn.DngnUIs = ui.gameObject;
        dngn.floorTMP = Tmp(ui, "FloorTMP", "");
        dngn.turnTMP = Tmp(ui, "TurnTMP", "");
        dngn.grassTMP = Tmp(ui, "GrassTMP", "");
        Transform info = Obj(ui, "PlayerInfo").transform;
        // The Image goes on PlayerInfo itself, the parent of every stat label below.
        view.playerInfoBgImg = info.gameObject.AddComponent<Image>();
        player.charImg = Actor(info, "CharImg", db.charSpr[0].List);
        // view.playerPos is the hero image's own transform, not a copy of its position.
        view.playerPos = player.charImg.transform;
        player.lvTMP = Tmp(info, "LvTMP", "");
        player.hpTMP = Tmp(info, "HpTMP", "");
        player.hngTMP = Tmp(info, "HngTMP", "");
        player.atkTMP = Tmp(info, "AtkTMP", "");
        player.defTMP = Tmp(info, "DefTMP", "");
        player.expBar = Add<Slider>(info, "ExpBar");
        player.hpBar = Add<Slider>(info, "HpBar");
        player.hungerBar = Add<Slider>(info, "HungerBar");
        // view.hungerPos is likewise the hunger bar's own transform.
        view.hungerPos = player.hungerBar.transform;
        player.playerMenuBtn = Btn(info, "PlayerMenuBtn", "Menu");
        view.itemInfoTMP = Tmp(ui, "ItemInfoTMP", "");
        view.logPnl = Add<LogTMPCtrl>(ui, "Log");
        view.logPnl.oldLogTMP = Tmp(view.logPnl.transform, "OldLogTMP", "");
        view.logPnl.newLogTMP = Tmp(view.logPnl.transform, "NewLogTMP", "");
        player.waitBtn = Add<WaitBtnCtrl>(ui, "WaitBtn");
        player.waitBtn.gameObject.AddComponent<Image>();
        Txt(player.waitBtn.transform, "Text", "Wait");
        player.invBtnParent = Obj(ui, "Inv").transform;
        for (int i = 0; i < InvSlots; i++) {
            player.invBtns.Add(InvBtn(player.invBtnParent, "InvBtn" + i));
            // invBtnBgImg[i] is the Image that InvBtn put on invBtns[i], so the two lists stay
            // index-aligned.
            view.invBtnBgImg.Add(player.invBtns[i].GetComponent<Image>());
        }

        // The container panel starts hidden, yet its eight slots are active, so they show as soon
        // as the panel does. The merge, identify and dispel slots below start hidden themselves.
        var cntn = Add<CntnPnlCtrl>(ui, "CntnPnl", false);
        cntn.thisCG = cntn.gameObject.AddComponent<CanvasGroup>();
        cntn.outsideImg = Img(cntn.transform, "CntnOutside", null);
        cntn.bgImg = Img(cntn.transform, "CntnBg", null);
        cntn.invBtnParent = Obj(cntn.transform, "CntnSlots").transform;
        cntn.invBtns = Slots(cntn.invBtnParent, "CntnSlot", CntnSlots, true);
        player.cntnPnl = cntn;

        var merge = Add<MergePnlCtrl>(ui, "MergePnl", false);
        merge.bgImg = Img(merge.transform, "MergeBg", null);
        merge.mergeTMP = Tmp(merge.transform, "MergeTMP", "");
        merge.mergeItemBtn = InvBtn(merge.transform, "MergeItemBtn");
        // The base slot starts hidden, while the merge item slot above it is shown.
        merge.baseBtn = InvBtn(merge.transform, "MergeBaseBtn", false);
        // Three material slots, MergeMat0 to MergeMat2, under a MergeMats holder.
        merge.matBtns = Slots(Obj(merge.transform, "MergeMats").transform, "MergeMat", PanelSlots, false);
        merge.cancelBtn = Btn(merge.transform, "MergeCancelBtn", "Cancel");
        merge.doMergeBtn = Btn(merge.transform, "MergeDoBtn", "Merge");
        player.mergePnl = merge;

        var identify = Add<IdentifyPnlCtrl>(ui, "IdentifyPnl", false);
        identify.bgImg = Img(identify.transform, "IdentifyBg", null);
        identify.desTMP = Tmp(identify.transform, "IdentifyDesTMP", "");
        identify.identifyItemBtn = InvBtn(identify.transform, "IdentifyItemBtn");
        identify.unknownBtns = Slots(Obj(identify.transform, "IdentifySlots").transform, "IdentifySlot", PanelSlots, false);
        identify.cancelBtn = Btn(identify.transform, "IdentifyCancelBtn", "Cancel");
        identify.doIdentifyBtn = Btn(identify.transform, "IdentifyDoBtn", "Identify");
        player.identifyPnl = identify;

        var dispel = Add<DispelPnlCtrl>(ui, "DispelPnl", false);
        dispel.bgImg = Img(dispel.transform, "DispelBg", null);
        dispel.desTMP = Tmp(dispel.transform, "DispelDesTMP", "");
        dispel.crntItemBtn = InvBtn(dispel.transform, "DispelItemBtn");
        dispel.targetItemBtns = Slots(Obj(dispel.transform, "DispelSlots").transform, "DispelSlot", PanelSlots, false);
        dispel.cancelBtn = Btn(dispel.transform, "DispelCancelBtn", "Cancel");
        dispel.doBtn = Btn(dispel.transform, "DispelDoBtn", "Dispel");
        player.dispelPnl = dispel;

        // Panels over the menu and the run.
        var perk = Add<PerkPnlCtrl>(cv, "PerkPnl", false);
        // Dark is created before the PerkBg content group, so the dimming child comes first in
        // sibling order and the buttons come after it.
        perk.darkPnl = Dark(perk.transform, "PerkDark");
        perk.bgPnl = Add<CanvasGroup>(perk.transform, "PerkBg");
        perk.dngnDesTMP = Tmp(perk.bgPnl.transform, "DngnDesTMP", "");
        Transform perkBtns = Obj(perk.bgPnl.transform, "PerkBtns").transform;
        for (int i = 0; i < PerkBtns; i++) {
            var b = Add<PerkBtnCtrl>(perkBtns, "PerkBtn" + i);
            b.gameObject.AddComponent<Image>();
            // Each perk button starts with the empty sprite and a blank label.
            b.itemImg = Img(b.transform, "itemImg", db.emptySpr);
            b.itemTMP = Tmp(b.transform, "itemTMP", "");
            perk.perkBtns.Add(b);
        }
        perk.enterBtn = Btn(perk.bgPnl.transform, "EnterBtn", "Enter");
        view.perkPnl = perk;

        var shop = Add<ShopPnlCtrl>(cv, "ShopPnl", false);
        shop.backBtn = Btn(shop.transform, "ShopBackBtn", "Back");
        shop.charShopBtnParent = Obj(shop.transform, "CharShop").transform;
        // The loop starts at 1, so the shop gets buttons ShopBtn1 to ShopBtn7 and none for hero 0.
        // As a result, charShopBtns[k] belongs to hero k + 1.
        for (int i = 1; i < Heroes; i++) {
            var b = Add<ShopBtnCtrl>(shop.charShopBtnParent, "ShopBtn" + i);
            b.gameObject.AddComponent<Image>();
            b.itemImg = Img(b.transform, "itemImg", null);
            b.desTMP = Tmp(b.transform, "desTMP", "");
            shop.charShopBtns.Add(b);
        }
        shop.iapShopBtnParent = Obj(shop.transform, "Packs").transform;
        for (int i = 0; i < Packs; i++) {
            var label = Tmp(shop.iapShopBtnParent, "Pack" + i, "");
            var buy = label.gameObject.AddComponent<IAPButton>();
            // Pack i takes the product id from row i of IAPData, so that table needs at least
            // Packs = 5 rows.
            buy.productId = IAPData.Instance.rowNames[i];
            // Every pack reports completed and failed purchases to the one IAPMgr.
            buy.onPurchaseComplete.AddListener(iap.OnPurchaseComplete);
            buy.onPurchaseFailed.AddListener(iap.OnPurchaseFailed);
            shop.iapShopTMPs.Add(label);
        }
        shop.iapDesTMP = Tmp(shop.transform, "IapDesTMP", "");
        view.shopPnl = shop;

        var cont = Add<ContinuePnlCtrl>(cv, "ContinuePnl", false);
        // The prompt label is not stored anywhere; only the two buttons are.
        Tmp(cont.transform, "ContinueTMP", "Continue?");
        cont.okBtn = Btn(cont.transform, "ContinueOkBtn", "OK");
        cont.ngBtn = Btn(cont.transform, "ContinueNgBtn", "NG");
        view.continuePnl = cont;

        var pmenu = Add<PlayerMenuPnlCtrl>(cv, "PlayerMenuPnl", false);
        pmenu.darkPnl = Dark(pmenu.transform, "PlayerMenuDark");
        pmenu.bgPnl = Add<CanvasGroup>(pmenu.transform, "PlayerMenuBg");
        pmenu.msgTMP = Tmp(pmenu.bgPnl.transform, "PlayerMenuTMP", "Give up the run?");
        pmenu.okBtn = Btn(pmenu.bgPnl.transform, "GiveUpBtn", "OK");
        pmenu.ngBtn = Btn(pmenu.bgPnl.transform, "PlayerMenuCancelBtn", "Cancel");
        pmenu.howtoBtn = Btn(pmenu.bgPnl.transform, "HowToBtn", "How to play");
        view.playerMenuPnl = pmenu;

        var result = Add<ResultPnlCtrl>(cv, "ResultPnl", false);
        result.darkPnl = Dark(result.transform, "ResultDark");
        result.bgPnl = Add<CanvasGroup>(result.transform, "ResultBg");
        Transform rb = result.bgPnl.transform;
        result.charImg = Actor(rb, "ResultCharImg", db.charSpr[0].List);
        result.resultTMP = Tmp(rb, "ResultTMP", "");
        result.scoreTMP = Tmp(rb, "ScoreTMP", "");
        result.rewardTMP = Tmp(rb, "RewardTMP", "");
        result.backBtn = Btn(rb, "ResultBackBtn", "Back");
        // The video button starts hidden and gets no listener here.
        result.videoAdBtn = Btn(rb, "VideoAdBtn", "Watch a video: double the reward", null, false);
        view.resultPnl = result;

        // Each how-to panel starts hidden and closes itself through its own button.
        view.howToJaPnl = HowTo(cv, "HowToJa");
        view.howToEnPnl = HowTo(cv, "HowToEn");

        GameObject settings = Obj(cv, "SettingPnl", false);
        settings.AddComponent<Image>();
        var group = Add<ToggleGroup>(settings.transform, "LangTgls");
        // Each entry is "toggle name|caption": the part before '|' names the Toggle object and the
        // part after becomes its Text. Both toggles share one group, and langTgls keeps them in
        // this order.
        foreach (var lang in new[] { "LangJa|中文", "LangEn|English" }) {
            var tg = Add<Toggle>(group.transform, lang.Split('|')[0]);
            tg.gameObject.AddComponent<Image>();
            Txt(tg.transform, "Text", lang.Split('|')[1]);
            tg.group = group;
            game.langTgls.Add(tg);
        }
        // Both sliders come from VolSlider, each with eleven marks.
        audio.bgmSlider = VolSlider(settings.transform, "BgmSlider");
        audio.sfxSlider = VolSlider(settings.transform, "SfxSlider");
        // game.quitApp and game.showSettingPnl are passed as method groups, so each must be a
        // parameterless void method to convert to UnityAction.
        Btn(settings.transform, "QuitBtn", "Quit", game.quitApp);
        // Closing only deactivates the panel; the lambda captures the settings object.
        Btn(settings.transform, "SettingCloseBtn", "Close", () => settings.SetActive(false));
        game.settingPnl = settings;
        // GameMgr and ViewMgr hold the same panel object.
        view.settingsPnl = settings;

        // Message panels start inactive and fully transparent.
        view.floorMsgPnl = Msg(cv, "FloorMsg");
        view.alartMsgPnl = Msg(cv, "AlartMsg");
        view.comboMsgPnl = Msg(cv, "ComboMsg");

        // The Canvas added to the root gives it a RectTransform, which GetComponent finds here.
        entity.canvas = cv.GetComponent<RectTransform>();
        entity.Popups = Obj(cv, "Popups").transform;
        entity.Fx = Obj(cv, "Fx").transform;
        game.settingBtn = Btn(cv, "SettingBtn", "Settings", game.showSettingPnl);

        // Debug menu: two switches and their rows, hidden until switched on.
        Transform dbg = Obj(cv, "Debug").transform;
        debug.debugSwitchBtn = DbgBtn(dbg, "DebugSwitchBtn");
        debug.testSwitchBtn = DbgBtn(dbg, "TestSwitchBtn");
        debug.DebugBtnParent = Add<CanvasGroup>(dbg, "DebugBtns");
        debug.TestBtnParent = Add<CanvasGroup>(dbg, "TestBtns");
        // Alpha 0 with blocksRaycasts off keeps both rows invisible and lets taps pass through
        // them.
        foreach (var cg in new[] { debug.DebugBtnParent, debug.TestBtnParent }) { cg.alpha = 0; cg.blocksRaycasts = false; }
        for (int i = 0; i < DebugBtns; i++) debug.debugBtns.Add(DbgBtn(debug.DebugBtnParent.transform, "DebugBtn" + i));
        for (int i = 0; i < TestBtns; i++) debug.testBtns.Add(DbgBtn(debug.TestBtnParent.transform, "TestBtn" + i));

        // StartPnl is a Button with no label and no listener; only its Image's sprite is set.
        view.startPnl = Btn(cv, "StartPnl", null);
        view.startPnl.GetComponent<Image>().sprite = Spr("title");
        // The loading panel is the one full-screen panel left active at build time.
        game.loadingPnl = Obj(cv, "LoadingPnl");
        game.loadingPnl.AddComponent<Image>().sprite = Spr("loading");

        // Prefabs: active objects under an inactive holder, copied by EntityMgr.
        Transform pf = prefabs.transform;
        var popup = Add<PopupTMPCtrl>(pf, "PopupPrefab");
        // The text component sits on the popup object itself, not on a child.
        popup.thisTMP = popup.gameObject.AddComponent<TextMeshProUGUI>();
        entity.popupTMPPrefab = popup.gameObject;
        var drag = Add<DragImgCtrl>(pf, "DragItemPrefab");
        drag.dragImg = drag.gameObject.AddComponent<Image>();
        drag.dragTMP = Tmp(drag.transform, "DragTMP", "");
        entity.drgItemPrefab = drag.gameObject;
        for (int i = 0; i < 2; i++) {
            var fx = Add<FxCtrl>(pf, "FxPrefab" + i);
            // Only the second effect prefab, at index 1, shakes the camera.
            fx.shakeCam = i == 1;
            // The frames are fx0_0 to fx0_3 for prefab 0 and fx1_0 to fx1_3 for prefab 1.
            fx.animSpr = Sprites("fx" + i + "_", ActorFrames).ToList();
            Add<SpriteRenderer>(fx.transform, "Sprite");
            entity.fxObjPrefab.Add(fx.gameObject);
        }

        // Activation order sets Awake order: the camera first, then every manager, then the canvas
        // controllers. The Prefabs root stays inactive.
        camRoot.SetActive(true);
        mgrRoot.SetActive(true);
        canvasRoot.SetActive(true);
    }

    /// <summary>Blank sprites in every list DBMgr indexes, sized from the data that indexes them.</summary>
    static void FillDB()
    {
        // The count is the highest sprite ID used by items or equipment, but never below 144, plus
        // one so that the highest ID is a valid index. For example, if the larger data maximum
        // were 200, assetSpr gets 201 sprites, asset0 to asset200.
        int assets = new[] { ItemData.Instance.Rows.Max(r => r._sprID), EqpData.Instance.Rows.Max(r => r._sprID), 144 }.Max() + 1;
        // Each actor list gets at least ActorFrames = 4 frames, and enough to index every
        // ActorSprType value. For example, if the highest enum value were 11, this gives 12
        // frames.
        int frames = Math.Max(ActorFrames, Enum.GetValues(typeof(ActorSprType)).Cast<int>().Max() + 1);
        db.assetSprSheet = Spr("assetSheet");
        db.assetSpr = Sprites("asset", assets);
        // One sheet sprite and one SpriteList per CharData row. Hero i's frames are named
        // char{i}_0 onward, and charSpr[0] is read by every Actor call, so the table needs at
        // least one row.
        db.charSprSheet = Sprites("charSheet", CharData.Instance.Rows.Count).ToList();
        db.charSpr = Enumerable.Range(0, CharData.Instance.Rows.Count).Select(i => new SpriteList("char" + i, Sprites("char" + i + "_", frames))).ToList();
        // Sized by the highest enemy sprite ID plus one. Max throws if EnemyData has no rows.
        int enemies = EnemyData.Instance.Rows.Max(r => r._sprID) + 1;
        db.enemySprSheet = Sprites("enemySheet", enemies).ToList();
        db.enemySpr = Enumerable.Range(0, enemies).Select(i => new SpriteList("enemy" + i, Sprites("enemy" + i + "_", frames))).ToList();
        // The grass, ground and exit lists have fixed sizes: 3, 9 and 3.
        db.GrassSpr = Sprites("grass", 3);
        db.GroundSpr = Sprites("ground", 9);
        db.ExitSpr = Sprites("exit", 3);
        db.emptySpr = Spr("empty");
    }

    /// <summary>Silent clips for every BGM (one per dungeon) and effect, a looping BGM source and a small effect pool.</summary>
    static void FillAudio(AudioMgr audio)
    {
        // One silent mono clip per dungeon row: 44100 × 60 samples at 44100 Hz is 60 seconds.
        Set(audio, "bgms", Enumerable.Range(0, DngnData.Instance.Rows.Count).Select(i => AudioClip.Create("bgm" + i, 44100 * 60, 1, 44100, false)).ToArray());
        // One clip per SfxType name: 22050 samples at 44100 Hz is half a second each.
        Set(audio, "sounds", Enumerable.Range(0, Enum.GetNames(typeof(SfxType)).Length).Select(i => AudioClip.Create("sound" + i, 22050, 1, 44100, false)).ToArray());
        var bgm = Add<AudioSource>(audio.transform, "BGM");
        bgm.loop = true;
        // Sources are assigned by field name through Set, so a renamed field fails only at run
        // time.
        Set(audio, "bgmAS", bgm);
        // A pool of SfxPool = 4 effect sources, SE0 to SE3.
        Set(audio, "soundASs", Enumerable.Range(0, SfxPool).Select(i => Add<AudioSource>(audio.transform, "SE" + i)).ToList());
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// SetParent with worldPositionStays false leaves local position, rotation and scale at their
    /// defaults under the parent. An object left active here still stays inactive in the hierarchy
    /// while any ancestor, such as a root, is inactive.
    /// </summary>
    static GameObject Obj(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>A volume slider whose track has the marks Vol0 … Vol10 to drag its handle onto.</summary>
    static Slider VolSlider(Transform parent, string name)
    {
        var slider = Add<Slider>(parent, name);
        ((RectTransform)slider.transform).sizeDelta = new Vector2(100, 10);
        // Eleven marks, Vol0 to Vol10, sit at x = 0, 10, …, 100 across the 100-wide slider rect.
        // For example, Vol5 sits at x = 50.
        for (int i = 0; i <= 10; i++) Obj(slider.transform, "Vol" + i, true).transform.localPosition = new Vector3(i * 10, 0, 0);
        return slider;
    }

    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Obj(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// A sprite that carries only its name.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };

    /// <summary>
    /// Sprites("ground", 3) gives ground0, ground1 and ground2; n = 0 gives an empty array.
    /// </summary>
    static Sprite[] Sprites(string prefix, int n) => Enumerable.Range(0, n).Select(i => Spr(prefix + i)).ToArray();

    static Image Img(Transform parent, string name, Sprite sprite, bool active = true)
    {
        var img = Add<Image>(parent, name, active);
        img.sprite = sprite;
        return img;
    }

    static TextMeshProUGUI Tmp(Transform parent, string name, string text, bool active = true)
    {
        var t = Add<TextMeshProUGUI>(parent, name, active);
        t.text = text;
        return t;
    }

    static Text Txt(Transform parent, string name, string text)
    {
        var t = Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    static Button Btn(Transform parent, string name, string label, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Obj(parent, name, active);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        // A null label leaves the button without a Text child, as StartPnl uses. A null onClick
        // adds no listener.
        if (label != null) Txt(go.transform, "Text", label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static InvBtnCtrl InvBtn(Transform parent, string name, bool active = true)
    {
        GameObject go = Obj(parent, name, active);
        go.AddComponent<Image>();
        var b = go.AddComponent<InvBtnCtrl>();
        // Reads db.emptySpr, so it works only after FillDB.
        b.itemImg = Img(go.transform, "itemImg", db.emptySpr);
        b.ULTMP = Tmp(go.transform, "ULTMP", "");
        b.LRTMP = Tmp(go.transform, "LRTMP", "");
        return b;
    }

    static List<InvBtnCtrl> Slots(Transform parent, string prefix, int n, bool active)
    {
        // Names the slots prefix0 to prefix{n-1}, all with the same active flag.
        return Enumerable.Range(0, n).Select(i => InvBtn(parent, prefix + i, active)).ToList();
    }

    static ActorImgCtrl Actor(Transform parent, string name, Sprite[] idle, bool active = true)
    {
        var a = Add<ActorImgCtrl>(parent, name, active);
        // idle must hold at least one sprite: its first frame is shown at once, and the whole
        // array is copied into a new list.
        a.actorSpr = Img(a.transform, "actorSpr", idle[0]);
        a.idle = idle.ToList();
        return a;
    }

    static CharBtnCtrl CharBtn(Transform parent, string name, int charID)
    {
        GameObject go = Obj(parent, name);
        var b = go.AddComponent<CharBtnCtrl>();
        b.charImg = go.AddComponent<Image>();
        // The face frame comes from the hero's full frame array, indexed by
        // ActorSprType.face_a_1_2. FillDB sizes every actor list to cover all ActorSprType values,
        // so this index is in range for heroes built there.
        b.charImg.sprite = db.getCharSprArray(charID)[(int)ActorSprType.face_a_1_2];
        return b;
    }

    static DebugBtnCtrl DbgBtn(Transform parent, string name)
    {
        GameObject go = Obj(parent, name);
        go.AddComponent<Image>();
        var b = go.AddComponent<DebugBtnCtrl>();
        // The label starts empty.
        b.btnText = Txt(go.transform, "Text", "");
        return b;
    }

    /// <summary>A panel's dark background: a dimming image that, with the panel, is stretched over the screen, so it catches
    /// every tap on what is drawn before it.</summary>
    static CanvasGroup Dark(Transform panel, string name)
    {
        var dark = Add<CanvasGroup>(panel, name);
        dark.gameObject.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        foreach (var r in new[] { (RectTransform)panel, (RectTransform)dark.transform }) {
            r.anchorMin = Vector2.zero;
            r.anchorMax = Vector2.one;
        }
        return dark;
    }

    static MsgPnlCtrl Msg(Transform parent, string name)
    {
        var m = Add<MsgPnlCtrl>(parent, name, false);
        m.thisCG = m.gameObject.AddComponent<CanvasGroup>();
        m.thisCG.alpha = 0;
        // The text is a child of the panel image, so moving thisPnlImg carries the label with it.
        m.thisPnlImg = Img(m.transform, name + "Img", null).transform;
        m.thisTMP = Tmp(m.thisPnlImg, name + "TMP", "");
        return m;
    }

    static GameObject HowTo(Transform parent, string name)
    {
        GameObject go = Obj(parent, name, false);
        // The sprite name is the lowercased panel name, so HowToJa shows a sprite named howtoja.
        go.AddComponent<Image>().sprite = Spr(name.ToLowerInvariant());
        Btn(go.transform, name + "CloseBtn", "Close", () => go.SetActive(false));
        return go;
    }

    static List<Transform> Children(Transform parent)
    {
        var list = new List<Transform>();
        // Direct children only, in sibling order; grandchildren are not included.
        foreach (Transform child in parent) list.Add(child);
        return list;
    }

    /// <summary>Fills a field the inspector shows, public or [SerializeField] private.</summary>
    static void Set(object target, string field, object value)
    {
        // With these flags, GetField finds fields declared on the target's own type, but not
        // private fields of a base class. A name it cannot find gives null, and calling SetValue
        // on that throws NullReferenceException. A value not assignable to the field's type makes
        // SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
