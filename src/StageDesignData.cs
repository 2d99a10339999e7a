/*
 * Builds a fixed catalogue of selectable stage items for each dance type and keeps the player's
 * current picks for one stage. The constructor fills a dictionary that maps each of five dance
 * types to four categories (music, floor, background, decoration), and each category owns its own
 * item list. GetStageCateList and GetStagetItemList read that catalogue back and hand out the
 * stored lists themselves, not copies. Separately, AddStageData keeps at most one id per
 * StageType, GetStageDataList turns those picks into a new list with "show" (and "ballet_base" for
 * ballet) appended, and haveSelect tests an id against the picks. Set curDanceType before reading
 * GetStageDataList, because its extra entry depends on it.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;
using System.Linq;
using ZenmeNia;
using TabTale;

/// <summary>
/// One instance owns both the catalogue and the selection record. A second instance builds its own
/// catalogue with new item objects, so items from one instance are never the same objects as items
/// from another.
/// </summary>
public class StageDesignData
{
    /// <summary>
    /// Constant key string exposed to callers; nothing in this class reads or compares it.
    /// </summary>
    public readonly string appleMusicBtn = "AppleMusicBtn";

    /// <summary>
    /// Starts as an empty string rather than null, so callers can compare or concatenate it before
    /// any name is assigned. This class never writes it again.
    /// </summary>
    public string curMusicName = string.Empty;

    /// <summary>
    /// Filled once by InitStageData and only read afterwards. Each value lists the dance's
    /// categories in the order they were appended, and the read methods return these stored lists
    /// directly.
    /// </summary>
    private Dictionary<DanceType, List<StageCateData>> allStageCateDic;

    /// <summary>
    /// The signals are created together with the instance, so every holder of the same
    /// StageDesignData shares one channel per signal. This class never dispatches any of them
    /// itself.
    /// </summary>
    public Signal<StageCateData> curStageCateClickSignal = new Signal<StageCateData>();
    /// <summary>
    /// Item clicks travel on their own channel, separate from category clicks, so a listener on the
    /// category signal hears nothing when an item signal is dispatched.
    /// </summary>
    public Signal<StageItemData> curStageItemClickSignal = new Signal<StageItemData>();

    /// <summary>
    /// Carries the same StageItemData payload as the item click signal but is a distinct object, so
    /// dispatching one does not reach listeners on the other.
    /// </summary>
    public Signal<StageItemData> curStageItemSelectSignal = new Signal<StageItemData>();

    /// <summary>
    /// Carries a bool payload. Nothing in this class gives true or false a meaning or dispatches
    /// it.
    /// </summary>
    public Signal<bool> playOrPauseAppleMusicSignal = new Signal<bool>();

    /// <summary>
    /// Set independently of pickedSongInfo, and nothing here keeps the two in step, so a true flag
    /// does not by itself prove that pickedSongInfo is non-null.
    /// </summary>
    public bool havePickedSong = false;
    /// <summary>
    /// Null until a caller assigns it, since it has no initializer.
    /// </summary>
    public MusicSongInfo pickedSongInfo;

    /// <summary>
    /// Field initializers, including recordStageDataDic and the signals, run before this body. The
    /// catalogue is therefore built into an object whose selection record already exists and is
    /// empty.
    /// </summary>
    public StageDesignData()
    {
        // Builds all 20 categories and 95 item objects at once for every instance.
        // GetStageCateList and GetStagetItemList index allStageCateDic without a null check, so
        // they rely on this call having run.
        InitStageData();
    }

    private void InitStageData()
    {
        // A new dictionary is created rather than the old one being cleared. A repeated call would
        // therefore start clean instead of failing on Dictionary.Add with keys that already exist.
        allStageCateDic = new Dictionary<DanceType, List<StageCateData>>();

        //芭蕾
        List<StageCateData> balletStage = new List<StageCateData>();

        //音乐
        StageCateData balletMusic = new StageCateData();
        // GetStagetItemList matches on this category-level type. Each item below repeats the same
        // value in its own curStageType, so an item handed around without its category still
        // reports its kind.
        balletMusic.curStageType = StageType.Music;
        // Two icon names for the same category tab. The category only stores them; choosing
        // between normal and focus happens wherever they are read.
        balletMusic.uiContentNormal = "show_icon_music";
        balletMusic.uiContentFocus = "show_icon_music01";
        // orderIndex is only stored. Nothing in this class sorts by it, so the order returned by
        // GetStageCateList comes from the append order, which here happens to run 0 to 3 as well.
        balletMusic.orderIndex = 0;
        // Music has six items locked Non, Non, RV, IAP, RV, IAP. The first two are Non, then RV
        // and IAP alternate, and every dance's music category repeats this exact pattern.
        StageItemData musicItem_01 = new StageItemData();
        musicItem_01.curStageType = StageType.Music;
        musicItem_01.lockType = TallenorLockType.Non;
        // uiContent names the list entry under ItemUI, and instancePrefab names a separate asset
        // path, so one item ties a list image to a different resource.
        musicItem_01.uiContent = "ItemUI/music_ballet_01";
        // Music paths follow bgm/<Style>/<style>_N with N from 1 to 6, matching the 01 to 06
        // suffix of uiContent.
        musicItem_01.instancePrefab = "bgm/Ballet/ballet_1";
        // Items are appended in order, so list index equals position here: index 0 is ballet_1 and
        // index 5 is ballet_6.
        balletMusic.itemDataList.Add(musicItem_01);

        StageItemData musicItem_02 = new StageItemData();
        musicItem_02.curStageType = StageType.Music;
        musicItem_02.lockType = TallenorLockType.Non;
        musicItem_02.uiContent = "ItemUI/music_ballet_02";
        musicItem_02.instancePrefab = "bgm/Ballet/ballet_2";
        balletMusic.itemDataList.Add(musicItem_02);

        StageItemData musicItem_03 = new StageItemData();
        musicItem_03.curStageType = StageType.Music;
        musicItem_03.lockType = TallenorLockType.RV;
        musicItem_03.uiContent = "ItemUI/music_ballet_03";
        musicItem_03.instancePrefab = "bgm/Ballet/ballet_3";
        balletMusic.itemDataList.Add(musicItem_03);

        StageItemData musicItem_04 = new StageItemData();
        musicItem_04.curStageType = StageType.Music;
        musicItem_04.lockType = TallenorLockType.IAP;
        musicItem_04.uiContent = "ItemUI/music_ballet_04";
        musicItem_04.instancePrefab = "bgm/Ballet/ballet_4";
        balletMusic.itemDataList.Add(musicItem_04);

        StageItemData musicItem_05 = new StageItemData();
        musicItem_05.curStageType = StageType.Music;
        musicItem_05.lockType = TallenorLockType.RV;
        musicItem_05.uiContent = "ItemUI/music_ballet_05";
        musicItem_05.instancePrefab = "bgm/Ballet/ballet_5";
        balletMusic.itemDataList.Add(musicItem_05);

        StageItemData musicItem_06 = new StageItemData();
        musicItem_06.curStageType = StageType.Music;
        musicItem_06.lockType = TallenorLockType.IAP;
        musicItem_06.uiContent = "ItemUI/music_ballet_06";
        musicItem_06.instancePrefab = "bgm/Ballet/ballet_6";
        balletMusic.itemDataList.Add(musicItem_06);

        // Lists hold references, so adding the category after its items gives the same result as
        // adding it first. What shapes the output is the order in which categories are appended.
        balletStage.Add(balletMusic);

        //舞台
        StageCateData balletFloor = new StageCateData();
        // Floor prefabs are named ballet_00N_01 and the matching background prefabs ballet_00N_02,
        // so floor N and background N share the number N.
        balletFloor.curStageType = StageType.Floor;
        balletFloor.uiContentNormal = "show_icon_stage_floor";
        balletFloor.uiContentFocus = "show_icon_floor01";
        balletFloor.orderIndex = 1;
        StageItemData floorItem_01 = new StageItemData();
        floorItem_01.curStageType = StageType.Floor;
        // Floor and background both use the four-item lock pattern Non, RV, Non, IAP, so items 1
        // and 3 are the Non entries.
        floorItem_01.lockType = TallenorLockType.Non;
        floorItem_01.uiContent = "ItemUI/ballet01";
        floorItem_01.instancePrefab = "ballet_001_01";
        balletFloor.itemDataList.Add(floorItem_01);

        StageItemData floorItem_02 = new StageItemData();
        floorItem_02.curStageType = StageType.Floor;
        floorItem_02.lockType = TallenorLockType.RV;
        floorItem_02.uiContent = "ItemUI/ballet02";
        floorItem_02.instancePrefab = "ballet_002_01";
        balletFloor.itemDataList.Add(floorItem_02);

        StageItemData floorItem_03 = new StageItemData();
        floorItem_03.curStageType = StageType.Floor;
        floorItem_03.lockType = TallenorLockType.Non;
        floorItem_03.uiContent = "ItemUI/ballet03";
        floorItem_03.instancePrefab = "ballet_003_01";
        balletFloor.itemDataList.Add(floorItem_03);

        StageItemData floorItem_04 = new StageItemData();
        floorItem_04.curStageType = StageType.Floor;
        floorItem_04.lockType = TallenorLockType.IAP;
        floorItem_04.uiContent = "ItemUI/ballet04";
        floorItem_04.instancePrefab = "ballet_004_01";
        balletFloor.itemDataList.Add(floorItem_04);

        balletStage.Add(balletFloor);

        //背景
        StageCateData balletBackground = new StageCateData();
        // Background sits at orderIndex 2, after floor and before lighting.
        balletBackground.curStageType = StageType.Background;
        balletBackground.uiContentNormal = "show_icon_stage_floor";
        balletBackground.uiContentFocus = "show_icon_stage01";
        balletBackground.orderIndex = 2;
        // Background item N mirrors floor item N: ItemUI/balletN_bg against ItemUI/balletN, and
        // prefab suffix _02 against _01.
        StageItemData backgroundItem_01 = new StageItemData();
        backgroundItem_01.curStageType = StageType.Background;
        backgroundItem_01.lockType = TallenorLockType.Non;
        backgroundItem_01.uiContent = "ItemUI/ballet01_bg";
        backgroundItem_01.instancePrefab = "ballet_001_02";
        balletBackground.itemDataList.Add(backgroundItem_01);

        StageItemData backgroundItem_02 = new StageItemData();
        backgroundItem_02.curStageType = StageType.Background;
        backgroundItem_02.lockType = TallenorLockType.RV;
        backgroundItem_02.uiContent = "ItemUI/ballet02_bg";
        backgroundItem_02.instancePrefab = "ballet_002_02";
        balletBackground.itemDataList.Add(backgroundItem_02);

        StageItemData backgroundItem_03 = new StageItemData();
        backgroundItem_03.curStageType = StageType.Background;
        backgroundItem_03.lockType = TallenorLockType.Non;
        backgroundItem_03.uiContent = "ItemUI/ballet03_bg";
        backgroundItem_03.instancePrefab = "ballet_003_02";
        balletBackground.itemDataList.Add(backgroundItem_03);

        StageItemData backgroundItem_04 = new StageItemData();
        backgroundItem_04.curStageType = StageType.Background;
        backgroundItem_04.lockType = TallenorLockType.IAP;
        backgroundItem_04.uiContent = "ItemUI/ballet04_bg";
        backgroundItem_04.instancePrefab = "ballet_004_02";
        balletBackground.itemDataList.Add(backgroundItem_04);

        balletStage.Add(balletBackground);

        //灯光
        StageCateData balletLight = new StageCateData();
        // The lighting category is typed StageType.Decoration, so looking it up means calling
        // GetStagetItemList with StageType.Decoration.
        balletLight.curStageType = StageType.Decoration;
        balletLight.uiContentNormal = "show_icon_light";
        balletLight.uiContentFocus = "show_icon_light01";
        balletLight.orderIndex = 3;
        // Five light items locked Non, RV, Non, RV, IAP; only the fifth uses IAP.
        StageItemData lightItem_01 = new StageItemData();
        lightItem_01.curStageType = StageType.Decoration;
        lightItem_01.lockType = TallenorLockType.Non;
        lightItem_01.uiContent = "ItemUI/light01";
        // Light names Light_scene_01 to 05 carry no dance name. Every dance's lighting category
        // reuses these same five prefab and ItemUI strings, but each dance gets its own item
        // objects.
        lightItem_01.instancePrefab = "Light_scene_01";
        balletLight.itemDataList.Add(lightItem_01);

        StageItemData lightItem_02 = new StageItemData();
        lightItem_02.curStageType = StageType.Decoration;
        lightItem_02.lockType = TallenorLockType.RV;
        lightItem_02.uiContent = "ItemUI/light02";
        lightItem_02.instancePrefab = "Light_scene_02";
        balletLight.itemDataList.Add(lightItem_02);

        StageItemData lightItem_03 = new StageItemData();
        lightItem_03.curStageType = StageType.Decoration;
        lightItem_03.lockType = TallenorLockType.Non;
        lightItem_03.uiContent = "ItemUI/light03";
        lightItem_03.instancePrefab = "Light_scene_03";
        balletLight.itemDataList.Add(lightItem_03);

        StageItemData lightItem_04 = new StageItemData();
        lightItem_04.curStageType = StageType.Decoration;
        lightItem_04.lockType = TallenorLockType.RV;
        lightItem_04.uiContent = "ItemUI/light04";
        lightItem_04.instancePrefab = "Light_scene_04";
        balletLight.itemDataList.Add(lightItem_04);

        StageItemData lightItem_05 = new StageItemData();
        lightItem_05.curStageType = StageType.Decoration;
        lightItem_05.lockType = TallenorLockType.IAP;
        lightItem_05.uiContent = "ItemUI/light05";
        lightItem_05.instancePrefab = "Light_scene_05";
        balletLight.itemDataList.Add(lightItem_05);

        balletStage.Add(balletLight);

        // Dictionary.Add throws on a key that is already present, so each dance type must be added
        // exactly once in this method.
        allStageCateDic.Add(DanceType.Ballet, balletStage);

        //街舞
        List<StageCateData> hiphopStage = new List<StageCateData>();

        //音乐
        StageCateData hiphopMusic = new StageCateData();
        // Same layout as ballet: music at orderIndex 0, six items, and the same lock pattern.
        hiphopMusic.curStageType = StageType.Music;
        hiphopMusic.uiContentNormal = "show_icon_music";
        hiphopMusic.uiContentFocus = "show_icon_music01";
        hiphopMusic.orderIndex = 0;
        // Only the strings change from ballet: uiContent becomes music_hiphop_0N and the prefab
        // folder bgm/HipHop with file stem hiphop_N.
        StageItemData hiphopmusicItem_01 = new StageItemData();
        hiphopmusicItem_01.curStageType = StageType.Music;
        hiphopmusicItem_01.lockType = TallenorLockType.Non;
        hiphopmusicItem_01.uiContent = "ItemUI/music_hiphop_01";
        hiphopmusicItem_01.instancePrefab = "bgm/HipHop/hiphop_1";
        hiphopMusic.itemDataList.Add(hiphopmusicItem_01);

        StageItemData hiphopmusicItem_02 = new StageItemData();
        hiphopmusicItem_02.curStageType = StageType.Music;
        hiphopmusicItem_02.lockType = TallenorLockType.Non;
        hiphopmusicItem_02.uiContent = "ItemUI/music_hiphop_02";
        hiphopmusicItem_02.instancePrefab = "bgm/HipHop/hiphop_2";
        hiphopMusic.itemDataList.Add(hiphopmusicItem_02);

        StageItemData hiphopmusicItem_03 = new StageItemData();
        hiphopmusicItem_03.curStageType = StageType.Music;
        hiphopmusicItem_03.lockType = TallenorLockType.RV;
        hiphopmusicItem_03.uiContent = "ItemUI/music_hiphop_03";
        hiphopmusicItem_03.instancePrefab = "bgm/HipHop/hiphop_3";
        hiphopMusic.itemDataList.Add(hiphopmusicItem_03);

        StageItemData hiphopmusicItem_04 = new StageItemData();
        hiphopmusicItem_04.curStageType = StageType.Music;
        hiphopmusicItem_04.lockType = TallenorLockType.IAP;
        hiphopmusicItem_04.uiContent = "ItemUI/music_hiphop_04";
        hiphopmusicItem_04.instancePrefab = "bgm/HipHop/hiphop_4";
        hiphopMusic.itemDataList.Add(hiphopmusicItem_04);

        StageItemData hiphopmusicItem_05 = new StageItemData();
        hiphopmusicItem_05.curStageType = StageType.Music;
        hiphopmusicItem_05.lockType = TallenorLockType.RV;
        hiphopmusicItem_05.uiContent = "ItemUI/music_hiphop_05";
        hiphopmusicItem_05.instancePrefab = "bgm/HipHop/hiphop_5";
        hiphopMusic.itemDataList.Add(hiphopmusicItem_05);

        StageItemData hiphopmusicItem_06 = new StageItemData();
        hiphopmusicItem_06.curStageType = StageType.Music;
        hiphopmusicItem_06.lockType = TallenorLockType.IAP;
        hiphopmusicItem_06.uiContent = "ItemUI/music_hiphop_06";
        hiphopmusicItem_06.instancePrefab = "bgm/HipHop/hiphop_6";
        hiphopMusic.itemDataList.Add(hiphopmusicItem_06);

        hiphopStage.Add(hiphopMusic);

        //舞台
        StageCateData hiphopFloor = new StageCateData();
        // Floor prefabs run hiphop_001_01 to hiphop_004_01. These exact strings appear again in
        // the Challenge floor category.
        hiphopFloor.curStageType = StageType.Floor;
        hiphopFloor.uiContentNormal = "show_icon_stage_floor";
        hiphopFloor.uiContentFocus = "show_icon_floor01";
        hiphopFloor.orderIndex = 1;
        StageItemData hiphopFloor_01 = new StageItemData();
        hiphopFloor_01.curStageType = StageType.Floor;
        hiphopFloor_01.lockType = TallenorLockType.Non;
        hiphopFloor_01.uiContent = "ItemUI/hiphop01";
        hiphopFloor_01.instancePrefab = "hiphop_001_01";
        hiphopFloor.itemDataList.Add(hiphopFloor_01);

        StageItemData hiphopFloor_02 = new StageItemData();
        hiphopFloor_02.curStageType = StageType.Floor;
        hiphopFloor_02.lockType = TallenorLockType.RV;
        hiphopFloor_02.uiContent = "ItemUI/hiphop02";
        hiphopFloor_02.instancePrefab = "hiphop_002_01";
        hiphopFloor.itemDataList.Add(hiphopFloor_02);

        StageItemData hiphopFloor_03 = new StageItemData();
        hiphopFloor_03.curStageType = StageType.Floor;
        hiphopFloor_03.lockType = TallenorLockType.Non;
        hiphopFloor_03.uiContent = "ItemUI/hiphop03";
        hiphopFloor_03.instancePrefab = "hiphop_003_01";
        hiphopFloor.itemDataList.Add(hiphopFloor_03);

        StageItemData hiphopFloor_04 = new StageItemData();
        hiphopFloor_04.curStageType = StageType.Floor;
        hiphopFloor_04.lockType = TallenorLockType.IAP;
        hiphopFloor_04.uiContent = "ItemUI/hiphop04";
        hiphopFloor_04.instancePrefab = "hiphop_004_01";
        hiphopFloor.itemDataList.Add(hiphopFloor_04);

        hiphopStage.Add(hiphopFloor);

        //背景
        StageCateData hiphopBackground = new StageCateData();
        // Background prefabs hiphop_001_02 to hiphop_004_02 pair with the floor numbers as in
        // ballet.
        hiphopBackground.curStageType = StageType.Background;
        hiphopBackground.uiContentNormal = "show_icon_stage_floor";
        hiphopBackground.uiContentFocus = "show_icon_stage01";
        hiphopBackground.orderIndex = 2;
        StageItemData hiphopBackground_01 = new StageItemData();
        hiphopBackground_01.curStageType = StageType.Background;
        hiphopBackground_01.lockType = TallenorLockType.Non;
        hiphopBackground_01.uiContent = "ItemUI/hiphop01_bg";
        hiphopBackground_01.instancePrefab = "hiphop_001_02";
        hiphopBackground.itemDataList.Add(hiphopBackground_01);

        StageItemData hiphopBackground_02 = new StageItemData();
        hiphopBackground_02.curStageType = StageType.Background;
        hiphopBackground_02.lockType = TallenorLockType.RV;
        hiphopBackground_02.uiContent = "ItemUI/hiphop02_bg";
        hiphopBackground_02.instancePrefab = "hiphop_002_02";
        hiphopBackground.itemDataList.Add(hiphopBackground_02);

        StageItemData hiphopBackground_03 = new StageItemData();
        hiphopBackground_03.curStageType = StageType.Background;
        hiphopBackground_03.lockType = TallenorLockType.Non;
        hiphopBackground_03.uiContent = "ItemUI/hiphop03_bg";
        hiphopBackground_03.instancePrefab = "hiphop_003_02";
        hiphopBackground.itemDataList.Add(hiphopBackground_03);

        StageItemData hiphopBackground_04 = new StageItemData();
        hiphopBackground_04.curStageType = StageType.Background;
        hiphopBackground_04.lockType = TallenorLockType.IAP;
        hiphopBackground_04.uiContent = "ItemUI/hiphop04_bg";
        hiphopBackground_04.instancePrefab = "hiphop_004_02";
        hiphopBackground.itemDataList.Add(hiphopBackground_04);

        hiphopStage.Add(hiphopBackground);

        //灯光
        StageCateData hiphopLight = new StageCateData();
        // Strings and locks are identical to ballet lighting; only the objects are new.
        hiphopLight.curStageType = StageType.Decoration;
        hiphopLight.uiContentNormal = "show_icon_light";
        hiphopLight.uiContentFocus = "show_icon_light01";
        hiphopLight.orderIndex = 3;
        StageItemData hiphopLight_01 = new StageItemData();
        hiphopLight_01.curStageType = StageType.Decoration;
        hiphopLight_01.lockType = TallenorLockType.Non;
        hiphopLight_01.uiContent = "ItemUI/light01";
        hiphopLight_01.instancePrefab = "Light_scene_01";
        hiphopLight.itemDataList.Add(hiphopLight_01);

        StageItemData hiphopLight_02 = new StageItemData();
        hiphopLight_02.curStageType = StageType.Decoration;
        hiphopLight_02.lockType = TallenorLockType.RV;
        hiphopLight_02.uiContent = "ItemUI/light02";
        hiphopLight_02.instancePrefab = "Light_scene_02";
        hiphopLight.itemDataList.Add(hiphopLight_02);

        StageItemData hiphopLight_03 = new StageItemData();
        hiphopLight_03.curStageType = StageType.Decoration;
        hiphopLight_03.lockType = TallenorLockType.Non;
        hiphopLight_03.uiContent = "ItemUI/light03";
        hiphopLight_03.instancePrefab = "Light_scene_03";
        hiphopLight.itemDataList.Add(hiphopLight_03);

        StageItemData hiphopLight_04 = new StageItemData();
        hiphopLight_04.curStageType = StageType.Decoration;
        hiphopLight_04.lockType = TallenorLockType.RV;
        hiphopLight_04.uiContent = "ItemUI/light04";
        hiphopLight_04.instancePrefab = "Light_scene_04";
        hiphopLight.itemDataList.Add(hiphopLight_04);

        StageItemData hiphopLight_05 = new StageItemData();
        hiphopLight_05.curStageType = StageType.Decoration;
        hiphopLight_05.lockType = TallenorLockType.IAP;
        hiphopLight_05.uiContent = "ItemUI/light05";
        hiphopLight_05.instancePrefab = "Light_scene_05";
        hiphopLight.itemDataList.Add(hiphopLight_05);

        hiphopStage.Add(hiphopLight);

        // Second key added; the dictionary now maps Ballet and Hiphop.
        allStageCateDic.Add(DanceType.Hiphop, hiphopStage);

        //爵士
        List<StageCateData> jazzStage = new List<StageCateData>();

        //音乐
        StageCateData jazzMusic = new StageCateData();
        // Jazz follows the same four-category template; music paths move to bgm/Jazz with stem
        // jazz_N.
        jazzMusic.curStageType = StageType.Music;
        jazzMusic.uiContentNormal = "show_icon_music";
        jazzMusic.uiContentFocus = "show_icon_music01";
        jazzMusic.orderIndex = 0;
        StageItemData jazzmusicItem_01 = new StageItemData();
        jazzmusicItem_01.curStageType = StageType.Music;
        jazzmusicItem_01.lockType = TallenorLockType.Non;
        jazzmusicItem_01.uiContent = "ItemUI/music_jazz_01";
        jazzmusicItem_01.instancePrefab = "bgm/Jazz/jazz_1";
        jazzMusic.itemDataList.Add(jazzmusicItem_01);

        StageItemData jazzmusicItem_02 = new StageItemData();
        jazzmusicItem_02.curStageType = StageType.Music;
        jazzmusicItem_02.lockType = TallenorLockType.Non;
        jazzmusicItem_02.uiContent = "ItemUI/music_jazz_02";
        jazzmusicItem_02.instancePrefab = "bgm/Jazz/jazz_2";
        jazzMusic.itemDataList.Add(jazzmusicItem_02);

        StageItemData jazzmusicItem_03 = new StageItemData();
        jazzmusicItem_03.curStageType = StageType.Music;
        jazzmusicItem_03.lockType = TallenorLockType.RV;
        jazzmusicItem_03.uiContent = "ItemUI/music_jazz_03";
        jazzmusicItem_03.instancePrefab = "bgm/Jazz/jazz_3";
        jazzMusic.itemDataList.Add(jazzmusicItem_03);

        StageItemData jazzmusicItem_04 = new StageItemData();
        jazzmusicItem_04.curStageType = StageType.Music;
        jazzmusicItem_04.lockType = TallenorLockType.IAP;
        jazzmusicItem_04.uiContent = "ItemUI/music_jazz_04";
        jazzmusicItem_04.instancePrefab = "bgm/Jazz/jazz_4";
        jazzMusic.itemDataList.Add(jazzmusicItem_04);

        StageItemData jazzmusicItem_05 = new StageItemData();
        jazzmusicItem_05.curStageType = StageType.Music;
        jazzmusicItem_05.lockType = TallenorLockType.RV;
        jazzmusicItem_05.uiContent = "ItemUI/music_jazz_05";
        jazzmusicItem_05.instancePrefab = "bgm/Jazz/jazz_5";
        jazzMusic.itemDataList.Add(jazzmusicItem_05);

        StageItemData jazzmusicItem_06 = new StageItemData();
        jazzmusicItem_06.curStageType = StageType.Music;
        jazzmusicItem_06.lockType = TallenorLockType.IAP;
        jazzmusicItem_06.uiContent = "ItemUI/music_jazz_06";
        jazzmusicItem_06.instancePrefab = "bgm/Jazz/jazz_6";
        jazzMusic.itemDataList.Add(jazzmusicItem_06);

        jazzStage.Add(jazzMusic);

        //舞台
        StageCateData jazzFloor = new StageCateData();
        // Jazz floor prefabs jazz_001_01 to jazz_004_01, with the Non, RV, Non, IAP lock pattern.
        jazzFloor.curStageType = StageType.Floor;
        jazzFloor.uiContentNormal = "show_icon_stage_floor";
        jazzFloor.uiContentFocus = "show_icon_floor01";
        jazzFloor.orderIndex = 1;
        StageItemData jazzFloor_01 = new StageItemData();
        jazzFloor_01.curStageType = StageType.Floor;
        jazzFloor_01.lockType = TallenorLockType.Non;
        jazzFloor_01.uiContent = "ItemUI/jazz01";
        jazzFloor_01.instancePrefab = "jazz_001_01";
        jazzFloor.itemDataList.Add(jazzFloor_01);

        StageItemData jazzFloor_02 = new StageItemData();
        jazzFloor_02.curStageType = StageType.Floor;
        jazzFloor_02.lockType = TallenorLockType.RV;
        jazzFloor_02.uiContent = "ItemUI/jazz02";
        jazzFloor_02.instancePrefab = "jazz_002_01";
        jazzFloor.itemDataList.Add(jazzFloor_02);

        StageItemData jazzFloor_03 = new StageItemData();
        jazzFloor_03.curStageType = StageType.Floor;
        jazzFloor_03.lockType = TallenorLockType.Non;
        jazzFloor_03.uiContent = "ItemUI/jazz03";
        jazzFloor_03.instancePrefab = "jazz_003_01";
        jazzFloor.itemDataList.Add(jazzFloor_03);

        StageItemData jazzFloor_04 = new StageItemData();
        jazzFloor_04.curStageType = StageType.Floor;
        jazzFloor_04.lockType = TallenorLockType.IAP;
        jazzFloor_04.uiContent = "ItemUI/jazz04";
        jazzFloor_04.instancePrefab = "jazz_004_01";
        jazzFloor.itemDataList.Add(jazzFloor_04);

        jazzStage.Add(jazzFloor);

        //背景
        StageCateData jazzBackground = new StageCateData();
        // Jazz background prefabs end in _02 and pair with the jazz floor numbers.
        jazzBackground.curStageType = StageType.Background;
        jazzBackground.uiContentNormal = "show_icon_stage_floor";
        jazzBackground.uiContentFocus = "show_icon_stage01";
        jazzBackground.orderIndex = 2;
        StageItemData jazzBackground_01 = new StageItemData();
        jazzBackground_01.curStageType = StageType.Background;
        jazzBackground_01.lockType = TallenorLockType.Non;
        jazzBackground_01.uiContent = "ItemUI/jazz01_bg";
        jazzBackground_01.instancePrefab = "jazz_001_02";
        jazzBackground.itemDataList.Add(jazzBackground_01);

        StageItemData jazzBackground_02 = new StageItemData();
        jazzBackground_02.curStageType = StageType.Background;
        jazzBackground_02.lockType = TallenorLockType.RV;
        jazzBackground_02.uiContent = "ItemUI/jazz02_bg";
        jazzBackground_02.instancePrefab = "jazz_002_02";
        jazzBackground.itemDataList.Add(jazzBackground_02);

        StageItemData jazzBackground_03 = new StageItemData();
        jazzBackground_03.curStageType = StageType.Background;
        jazzBackground_03.lockType = TallenorLockType.Non;
        jazzBackground_03.uiContent = "ItemUI/jazz03_bg";
        jazzBackground_03.instancePrefab = "jazz_003_02";
        jazzBackground.itemDataList.Add(jazzBackground_03);

        StageItemData jazzBackground_04 = new StageItemData();
        jazzBackground_04.curStageType = StageType.Background;
        jazzBackground_04.lockType = TallenorLockType.IAP;
        jazzBackground_04.uiContent = "ItemUI/jazz04_bg";
        jazzBackground_04.instancePrefab = "jazz_004_02";
        jazzBackground.itemDataList.Add(jazzBackground_04);

        jazzStage.Add(jazzBackground);

        //灯光
        StageCateData jazzLight = new StageCateData();
        // Jazz lighting reuses the shared Light_scene names.
        jazzLight.curStageType = StageType.Decoration;
        jazzLight.uiContentNormal = "show_icon_light";
        jazzLight.uiContentFocus = "show_icon_light01";
        jazzLight.orderIndex = 3;
        StageItemData jazzLight_01 = new StageItemData();
        jazzLight_01.curStageType = StageType.Decoration;
        jazzLight_01.lockType = TallenorLockType.Non;
        jazzLight_01.uiContent = "ItemUI/light01";
        jazzLight_01.instancePrefab = "Light_scene_01";
        jazzLight.itemDataList.Add(jazzLight_01);

        StageItemData jazzLight_02 = new StageItemData();
        jazzLight_02.curStageType = StageType.Decoration;
        jazzLight_02.lockType = TallenorLockType.RV;
        jazzLight_02.uiContent = "ItemUI/light02";
        jazzLight_02.instancePrefab = "Light_scene_02";
        jazzLight.itemDataList.Add(jazzLight_02);

        StageItemData jazzLight_03 = new StageItemData();
        jazzLight_03.curStageType = StageType.Decoration;
        jazzLight_03.lockType = TallenorLockType.Non;
        jazzLight_03.uiContent = "ItemUI/light03";
        jazzLight_03.instancePrefab = "Light_scene_03";
        jazzLight.itemDataList.Add(jazzLight_03);

        StageItemData jazzLight_04 = new StageItemData();
        jazzLight_04.curStageType = StageType.Decoration;
        jazzLight_04.lockType = TallenorLockType.RV;
        jazzLight_04.uiContent = "ItemUI/light04";
        jazzLight_04.instancePrefab = "Light_scene_04";
        jazzLight.itemDataList.Add(jazzLight_04);

        StageItemData jazzLight_05 = new StageItemData();
        jazzLight_05.curStageType = StageType.Decoration;
        jazzLight_05.lockType = TallenorLockType.IAP;
        jazzLight_05.uiContent = "ItemUI/light05";
        jazzLight_05.instancePrefab = "Light_scene_05";
        jazzLight.itemDataList.Add(jazzLight_05);

        jazzStage.Add(jazzLight);

        // Third key, Jazz.
        allStageCateDic.Add(DanceType.Jazz, jazzStage);

        //拉丁
        List<StageCateData> latinStage = new List<StageCateData>();

        //音乐
        StageCateData latinMusic = new StageCateData();
        // Latin music uses bgm/Latin with stem latin_N and the usual six-item lock pattern.
        latinMusic.curStageType = StageType.Music;
        latinMusic.uiContentNormal = "show_icon_music";
        latinMusic.uiContentFocus = "show_icon_music01";
        latinMusic.orderIndex = 0;
        StageItemData latinmusicItem_01 = new StageItemData();
        latinmusicItem_01.curStageType = StageType.Music;
        latinmusicItem_01.lockType = TallenorLockType.Non;
        latinmusicItem_01.uiContent = "ItemUI/music_latin_01";
        latinmusicItem_01.instancePrefab = "bgm/Latin/latin_1";
        latinMusic.itemDataList.Add(latinmusicItem_01);

        StageItemData latinmusicItem_02 = new StageItemData();
        latinmusicItem_02.curStageType = StageType.Music;
        latinmusicItem_02.lockType = TallenorLockType.Non;
        latinmusicItem_02.uiContent = "ItemUI/music_latin_02";
        latinmusicItem_02.instancePrefab = "bgm/Latin/latin_2";
        latinMusic.itemDataList.Add(latinmusicItem_02);

        StageItemData latinmusicItem_03 = new StageItemData();
        latinmusicItem_03.curStageType = StageType.Music;
        latinmusicItem_03.lockType = TallenorLockType.RV;
        latinmusicItem_03.uiContent = "ItemUI/music_latin_03";
        latinmusicItem_03.instancePrefab = "bgm/Latin/latin_3";
        latinMusic.itemDataList.Add(latinmusicItem_03);

        StageItemData latinmusicItem_04 = new StageItemData();
        latinmusicItem_04.curStageType = StageType.Music;
        latinmusicItem_04.lockType = TallenorLockType.IAP;
        latinmusicItem_04.uiContent = "ItemUI/music_latin_04";
        latinmusicItem_04.instancePrefab = "bgm/Latin/latin_4";
        latinMusic.itemDataList.Add(latinmusicItem_04);

        StageItemData latinmusicItem_05 = new StageItemData();
        latinmusicItem_05.curStageType = StageType.Music;
        latinmusicItem_05.lockType = TallenorLockType.RV;
        latinmusicItem_05.uiContent = "ItemUI/music_latin_05";
        latinmusicItem_05.instancePrefab = "bgm/Latin/latin_5";
        latinMusic.itemDataList.Add(latinmusicItem_05);

        StageItemData latinmusicItem_06 = new StageItemData();
        latinmusicItem_06.curStageType = StageType.Music;
        latinmusicItem_06.lockType = TallenorLockType.IAP;
        latinmusicItem_06.uiContent = "ItemUI/music_latin_06";
        latinmusicItem_06.instancePrefab = "bgm/Latin/latin_6";
        latinMusic.itemDataList.Add(latinmusicItem_06);

        latinStage.Add(latinMusic);

        //舞台
        StageCateData latinFloor = new StageCateData();
        // Latin floor prefabs latin_001_01 to latin_004_01.
        latinFloor.curStageType = StageType.Floor;
        latinFloor.uiContentNormal = "show_icon_stage_floor";
        latinFloor.uiContentFocus = "show_icon_floor01";
        latinFloor.orderIndex = 1;
        StageItemData latinFloor_01 = new StageItemData();
        latinFloor_01.curStageType = StageType.Floor;
        latinFloor_01.lockType = TallenorLockType.Non;
        latinFloor_01.uiContent = "ItemUI/latin01";
        latinFloor_01.instancePrefab = "latin_001_01";
        latinFloor.itemDataList.Add(latinFloor_01);

        StageItemData latinFloor_02 = new StageItemData();
        latinFloor_02.curStageType = StageType.Floor;
        latinFloor_02.lockType = TallenorLockType.RV;
        latinFloor_02.uiContent = "ItemUI/latin02";
        latinFloor_02.instancePrefab = "latin_002_01";
        latinFloor.itemDataList.Add(latinFloor_02);

        StageItemData latinFloor_03 = new StageItemData();
        latinFloor_03.curStageType = StageType.Floor;
        latinFloor_03.lockType = TallenorLockType.Non;
        latinFloor_03.uiContent = "ItemUI/latin03";
        latinFloor_03.instancePrefab = "latin_003_01";
        latinFloor.itemDataList.Add(latinFloor_03);

        StageItemData latinFloor_04 = new StageItemData();
        latinFloor_04.curStageType = StageType.Floor;
        latinFloor_04.lockType = TallenorLockType.IAP;
        latinFloor_04.uiContent = "ItemUI/latin04";
        latinFloor_04.instancePrefab = "latin_004_01";
        latinFloor.itemDataList.Add(latinFloor_04);

        latinStage.Add(latinFloor);

        //背景
        StageCateData latinBackground = new StageCateData();
        // Latin background prefabs latin_001_02 to latin_004_02.
        latinBackground.curStageType = StageType.Background;
        latinBackground.uiContentNormal = "show_icon_stage_floor";
        latinBackground.uiContentFocus = "show_icon_stage01";
        latinBackground.orderIndex = 2;
        StageItemData latinBackground_01 = new StageItemData();
        latinBackground_01.curStageType = StageType.Background;
        latinBackground_01.lockType = TallenorLockType.Non;
        latinBackground_01.uiContent = "ItemUI/latin01_bg";
        latinBackground_01.instancePrefab = "latin_001_02";
        latinBackground.itemDataList.Add(latinBackground_01);

        StageItemData latinBackground_02 = new StageItemData();
        latinBackground_02.curStageType = StageType.Background;
        latinBackground_02.lockType = TallenorLockType.RV;
        latinBackground_02.uiContent = "ItemUI/latin02_bg";
        latinBackground_02.instancePrefab = "latin_002_02";
        latinBackground.itemDataList.Add(latinBackground_02);

        StageItemData latinBackground_03 = new StageItemData();
        latinBackground_03.curStageType = StageType.Background;
        latinBackground_03.lockType = TallenorLockType.Non;
        latinBackground_03.uiContent = "ItemUI/latin03_bg";
        latinBackground_03.instancePrefab = "latin_003_02";
        latinBackground.itemDataList.Add(latinBackground_03);

        StageItemData latinBackground_04 = new StageItemData();
        latinBackground_04.curStageType = StageType.Background;
        latinBackground_04.lockType = TallenorLockType.IAP;
        latinBackground_04.uiContent = "ItemUI/latin04_bg";
        latinBackground_04.instancePrefab = "latin_004_02";
        latinBackground.itemDataList.Add(latinBackground_04);

        latinStage.Add(latinBackground);

        //灯光
        StageCateData latinLight = new StageCateData();
        // Latin lighting again uses the shared Light_scene strings.
        latinLight.curStageType = StageType.Decoration;
        latinLight.uiContentNormal = "show_icon_light";
        latinLight.uiContentFocus = "show_icon_light01";
        latinLight.orderIndex = 3;
        StageItemData latinLight_01 = new StageItemData();
        latinLight_01.curStageType = StageType.Decoration;
        latinLight_01.lockType = TallenorLockType.Non;
        latinLight_01.uiContent = "ItemUI/light01";
        latinLight_01.instancePrefab = "Light_scene_01";
        latinLight.itemDataList.Add(latinLight_01);

        StageItemData latinLight_02 = new StageItemData();
        latinLight_02.curStageType = StageType.Decoration;
        latinLight_02.lockType = TallenorLockType.RV;
        latinLight_02.uiContent = "ItemUI/light02";
        latinLight_02.instancePrefab = "Light_scene_02";
        latinLight.itemDataList.Add(latinLight_02);

        StageItemData latinLight_03 = new StageItemData();
        latinLight_03.curStageType = StageType.Decoration;
        latinLight_03.lockType = TallenorLockType.Non;
        latinLight_03.uiContent = "ItemUI/light03";
        latinLight_03.instancePrefab = "Light_scene_03";
        latinLight.itemDataList.Add(latinLight_03);

        StageItemData latinLight_04 = new StageItemData();
        latinLight_04.curStageType = StageType.Decoration;
        latinLight_04.lockType = TallenorLockType.RV;
        latinLight_04.uiContent = "ItemUI/light04";
        latinLight_04.instancePrefab = "Light_scene_04";
        latinLight.itemDataList.Add(latinLight_04);

        StageItemData latinLight_05 = new StageItemData();
        latinLight_05.curStageType = StageType.Decoration;
        latinLight_05.lockType = TallenorLockType.IAP;
        latinLight_05.uiContent = "ItemUI/light05";
        latinLight_05.instancePrefab = "Light_scene_05";
        latinLight.itemDataList.Add(latinLight_05);

        latinStage.Add(latinLight);

        // Fourth key, Latin.
        allStageCateDic.Add(DanceType.Latin, latinStage);

        //创作
        List<StageCateData> challengeStage = new List<StageCateData>();

        //音乐
        StageCateData challengeMusic = new StageCateData();
        // Challenge has no music of its own. All six entries below reuse the hiphop uiContent and
        // prefab strings with the same locks, though as separate objects.
        challengeMusic.curStageType = StageType.Music;
        challengeMusic.uiContentNormal = "show_icon_music";
        challengeMusic.uiContentFocus = "show_icon_music01";
        challengeMusic.orderIndex = 0;
        StageItemData challengemusicItem_01 = new StageItemData();
        challengemusicItem_01.curStageType = StageType.Music;
        challengemusicItem_01.lockType = TallenorLockType.Non;
        challengemusicItem_01.uiContent = "ItemUI/music_hiphop_01";
        challengemusicItem_01.instancePrefab = "bgm/HipHop/hiphop_1";
        challengeMusic.itemDataList.Add(challengemusicItem_01);

        StageItemData challengemusicItem_02 = new StageItemData();
        challengemusicItem_02.curStageType = StageType.Music;
        challengemusicItem_02.lockType = TallenorLockType.Non;
        challengemusicItem_02.uiContent = "ItemUI/music_hiphop_02";
        challengemusicItem_02.instancePrefab = "bgm/HipHop/hiphop_2";
        challengeMusic.itemDataList.Add(challengemusicItem_02);

        StageItemData challengemusicItem_03 = new StageItemData();
        challengemusicItem_03.curStageType = StageType.Music;
        challengemusicItem_03.lockType = TallenorLockType.RV;
        challengemusicItem_03.uiContent = "ItemUI/music_hiphop_03";
        challengemusicItem_03.instancePrefab = "bgm/HipHop/hiphop_3";
        challengeMusic.itemDataList.Add(challengemusicItem_03);

        StageItemData challengemusicItem_04 = new StageItemData();
        challengemusicItem_04.curStageType = StageType.Music;
        challengemusicItem_04.lockType = TallenorLockType.IAP;
        challengemusicItem_04.uiContent = "ItemUI/music_hiphop_04";
        challengemusicItem_04.instancePrefab = "bgm/HipHop/hiphop_4";
        challengeMusic.itemDataList.Add(challengemusicItem_04);

        StageItemData challengemusicItem_05 = new StageItemData();
        challengemusicItem_05.curStageType = StageType.Music;
        challengemusicItem_05.lockType = TallenorLockType.RV;
        challengemusicItem_05.uiContent = "ItemUI/music_hiphop_05";
        challengemusicItem_05.instancePrefab = "bgm/HipHop/hiphop_5";
        challengeMusic.itemDataList.Add(challengemusicItem_05);

        StageItemData challengemusicItem_06 = new StageItemData();
        challengemusicItem_06.curStageType = StageType.Music;
        challengemusicItem_06.lockType = TallenorLockType.IAP;
        challengemusicItem_06.uiContent = "ItemUI/music_hiphop_06";
        challengemusicItem_06.instancePrefab = "bgm/HipHop/hiphop_6";
        challengeMusic.itemDataList.Add(challengemusicItem_06);

        challengeStage.Add(challengeMusic);

        //舞台
        StageCateData challengeFloor = new StageCateData();
        challengeFloor.curStageType = StageType.Floor;
        challengeFloor.uiContentNormal = "show_icon_stage_floor";
        challengeFloor.uiContentFocus = "show_icon_floor01";
        challengeFloor.orderIndex = 1;
        // The Challenge floor also copies the hiphop floor strings, so asking for Floor under
        // Challenge or Hiphop yields lists with equal strings but different objects.
        StageItemData challengeFloor_01 = new StageItemData();
        challengeFloor_01.curStageType = StageType.Floor;
        challengeFloor_01.lockType = TallenorLockType.Non;
        challengeFloor_01.uiContent = "ItemUI/hiphop01";
        challengeFloor_01.instancePrefab = "hiphop_001_01";
        challengeFloor.itemDataList.Add(challengeFloor_01);

        StageItemData challengeFloor_02 = new StageItemData();
        challengeFloor_02.curStageType = StageType.Floor;
        challengeFloor_02.lockType = TallenorLockType.RV;
        challengeFloor_02.uiContent = "ItemUI/hiphop02";
        challengeFloor_02.instancePrefab = "hiphop_002_01";
        challengeFloor.itemDataList.Add(challengeFloor_02);

        StageItemData challengeFloor_03 = new StageItemData();
        challengeFloor_03.curStageType = StageType.Floor;
        challengeFloor_03.lockType = TallenorLockType.Non;
        challengeFloor_03.uiContent = "ItemUI/hiphop03";
        challengeFloor_03.instancePrefab = "hiphop_003_01";
        challengeFloor.itemDataList.Add(challengeFloor_03);

        StageItemData challengeFloor_04 = new StageItemData();
        challengeFloor_04.curStageType = StageType.Floor;
        challengeFloor_04.lockType = TallenorLockType.IAP;
        challengeFloor_04.uiContent = "ItemUI/hiphop04";
        challengeFloor_04.instancePrefab = "hiphop_004_01";
        challengeFloor.itemDataList.Add(challengeFloor_04);

        challengeStage.Add(challengeFloor);

        //背景
        StageCateData challengeBackground = new StageCateData();
        challengeBackground.curStageType = StageType.Background;
        challengeBackground.uiContentNormal = "show_icon_stage_floor";
        challengeBackground.uiContentFocus = "show_icon_stage01";
        challengeBackground.orderIndex = 2;
        // The Challenge background likewise repeats the hiphop background strings hiphop_00N_02.
        StageItemData challengeBackground_01 = new StageItemData();
        challengeBackground_01.curStageType = StageType.Background;
        challengeBackground_01.lockType = TallenorLockType.Non;
        challengeBackground_01.uiContent = "ItemUI/hiphop01_bg";
        challengeBackground_01.instancePrefab = "hiphop_001_02";
        challengeBackground.itemDataList.Add(challengeBackground_01);

        StageItemData challengeBackground_02 = new StageItemData();
        challengeBackground_02.curStageType = StageType.Background;
        challengeBackground_02.lockType = TallenorLockType.RV;
        challengeBackground_02.uiContent = "ItemUI/hiphop02_bg";
        challengeBackground_02.instancePrefab = "hiphop_002_02";
        challengeBackground.itemDataList.Add(challengeBackground_02);

        StageItemData challengeBackground_03 = new StageItemData();
        challengeBackground_03.curStageType = StageType.Background;
        challengeBackground_03.lockType = TallenorLockType.Non;
        challengeBackground_03.uiContent = "ItemUI/hiphop03_bg";
        challengeBackground_03.instancePrefab = "hiphop_003_02";
        challengeBackground.itemDataList.Add(challengeBackground_03);

        StageItemData challengeBackground_04 = new StageItemData();
        challengeBackground_04.curStageType = StageType.Background;
        challengeBackground_04.lockType = TallenorLockType.IAP;
        challengeBackground_04.uiContent = "ItemUI/hiphop04_bg";
        challengeBackground_04.instancePrefab = "hiphop_004_02";
        challengeBackground.itemDataList.Add(challengeBackground_04);

        challengeStage.Add(challengeBackground);

        //灯光
        StageCateData challengeLight = new StageCateData();
        challengeLight.curStageType = StageType.Decoration;
        challengeLight.uiContentNormal = "show_icon_light";
        challengeLight.uiContentFocus = "show_icon_light01";
        challengeLight.orderIndex = 3;
        // Challenge lighting is the same shared five-light set.
        StageItemData challengeLight_01 = new StageItemData();
        challengeLight_01.curStageType = StageType.Decoration;
        challengeLight_01.lockType = TallenorLockType.Non;
        challengeLight_01.uiContent = "ItemUI/light01";
        challengeLight_01.instancePrefab = "Light_scene_01";
        challengeLight.itemDataList.Add(challengeLight_01);

        StageItemData challengeLight_02 = new StageItemData();
        challengeLight_02.curStageType = StageType.Decoration;
        challengeLight_02.lockType = TallenorLockType.RV;
        challengeLight_02.uiContent = "ItemUI/light02";
        challengeLight_02.instancePrefab = "Light_scene_02";
        challengeLight.itemDataList.Add(challengeLight_02);

        StageItemData challengeLight_03 = new StageItemData();
        challengeLight_03.curStageType = StageType.Decoration;
        challengeLight_03.lockType = TallenorLockType.Non;
        challengeLight_03.uiContent = "ItemUI/light03";
        challengeLight_03.instancePrefab = "Light_scene_03";
        challengeLight.itemDataList.Add(challengeLight_03);

        StageItemData challengeLight_04 = new StageItemData();
        challengeLight_04.curStageType = StageType.Decoration;
        challengeLight_04.lockType = TallenorLockType.RV;
        challengeLight_04.uiContent = "ItemUI/light04";
        challengeLight_04.instancePrefab = "Light_scene_04";
        challengeLight.itemDataList.Add(challengeLight_04);

        StageItemData challengeLight_05 = new StageItemData();
        challengeLight_05.curStageType = StageType.Decoration;
        challengeLight_05.lockType = TallenorLockType.IAP;
        challengeLight_05.uiContent = "ItemUI/light05";
        challengeLight_05.instancePrefab = "Light_scene_05";
        challengeLight.itemDataList.Add(challengeLight_05);

        challengeStage.Add(challengeLight);

        // Challenge is the fifth and last key. GetStageDataList has no case for it, so its pick
        // list ends with show only.
        allStageCateDic.Add(DanceType.Challenge, challengeStage);
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that sorts, adds or removes categories changes
    /// what every later call sees. For example, DanceType.Latin returns its four categories, with
    /// Music at index 0 and Decoration at index 3.
    /// </summary>
    public List<StageCateData> GetStageCateList(DanceType pDance)
    {
        // ContainsKey guards the indexer below, which would throw KeyNotFoundException for an
        // absent key.
        if (allStageCateDic.ContainsKey(pDance))
        {
            return allStageCateDic[pDance];
        }
        // A new empty list on every miss, so the fallback is never tied to the catalogue and
        // callers need no null check.
        return new List<StageCateData>();
    }

    /// <summary>
    /// Takes the type first and the dance second, the reverse of the usual reading. It scans the
    /// dance's categories in list order. Example: (StageType.Floor, DanceType.Jazz) skips jazzMusic
    /// at index 0, matches jazzFloor at index 1, and returns its four items jazz_001_01 to
    /// jazz_004_01.
    /// </summary>
    public List<StageItemData> GetStagetItemList(StageType pCate, DanceType pDance)
    {
        // The default result. If the dance is missing, or it has no category of that type, this
        // empty list is returned unchanged.
        List<StageItemData> items = new List<StageItemData>();

        if (allStageCateDic.ContainsKey(pDance))
        {
            List<StageCateData> cates = allStageCateDic[pDance];

            for (int i = 0; i < cates.Count; i++)
            {
                // Only the category's type is compared; the items' own curStageType values are
                // never checked.
                if (cates[i].curStageType == pCate)
                {
                    // Replaces the empty default with the category's own list, so any changes the
                    // caller makes reach the catalogue.
                    items = cates[i].itemDataList;
                    // Each dance has one category per type, so stopping at the first match loses
                    // nothing. If a second category of the same type were appended, its items
                    // would never be returned.
                    break;
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Not assigned by this class. Until a caller sets it, it holds the default value of DanceType,
    /// and it only affects GetStageDataList.
    /// </summary>
    public DanceType curDanceType { get; set; }
    /// <summary>
    /// Holds at most one id per StageType, keyed by the category a pick belongs to. It is
    /// initialized at declaration, so it is empty but usable as soon as the object exists.
    /// </summary>
    private Dictionary<StageType, string> recordStageDataDic = new Dictionary<StageType, string>();

    /// <summary>
    /// Last write wins. AddStageData(Floor, "jazz_001_01") followed by AddStageData(Floor,
    /// "jazz_003_01") leaves only jazz_003_01 recorded for Floor, while picks for other types stay
    /// untouched.
    /// </summary>
    public void AddStageData(StageType pType, string pId)
    {
        // Removing first lets the Add below succeed; Add alone would throw ArgumentException for a
        // type that is already recorded.
        if (recordStageDataDic.ContainsKey(pType))
        {
            recordStageDataDic.Remove(pType);
        }
        // The id is stored as given; neither null nor empty strings are rejected.
        recordStageDataDic.Add(pType, pId);
    }

    /// <summary>
    /// Although it is a property, each read builds a new list, so repeated reads return separate
    /// lists and changing one never alters the record.
    /// </summary>
    public List<string> GetStageDataList
    {
        get
        {
            // The order of values comes from the dictionary, whose enumeration order is not
            // guaranteed to follow insertion, especially after the Remove in AddStageData. Callers
            // should not depend on where a given pick lands.
            List<string> dataList =  recordStageDataDic.Values.ToList<string>();

            // Appended after every pick, so the result is never empty: with no picks it is just
            // [show].
            dataList.Add("show");

            // Only Ballet adds an entry. Hiphop, Jazz and Latin have empty cases and Challenge has
            // no case, so those return picks plus show. With Ballet and picks ballet_001_01 and
            // ballet_001_02, the result is those two in dictionary order, then show, then
            // ballet_base.
            switch (curDanceType)
            {
                case DanceType.Ballet:
                    dataList.Add("ballet_base");
                    break;
                case DanceType.Hiphop:
                    break;
                case DanceType.Jazz:
                    break;
                case DanceType.Latin:
                    break;
            }

            // show and ballet_base exist only in this returned list; they are never written into
            // recordStageDataDic.
            return dataList;
        }
    }

    /// <summary>
    /// Searches the recorded values one by one, ignoring which StageType each belongs to, so an id
    /// recorded under any category counts. It does not see show or ballet_base, since those are
    /// added only when the list is built.
    /// </summary>
    public bool haveSelect(string pId)
    {
        // Contains on the value collection compares with the default string equality, which is
        // ordinal and case-sensitive. A null pId returns true only when a null id was recorded.
        return recordStageDataDic.Values.Contains(pId);
    }
}
