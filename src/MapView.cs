/*
 * Drives the chapter-and-stage selection screen. It builds one button per chapter from the chapter
 * config, loads one of three map layouts for the chapter on display, and binds the map's seven
 * clickable stage slots to entries of the stage list. Init runs once through InitOnce: it reads
 * the player's progress and the last fought stage, picks the chapter to show, keeps that choice in
 * the static tempChapter, and stores first-pass and chest states in PlayerPrefsX int arrays.
 * OnChapterButtonClick rebuilds the map for another chapter, and DisplayMapInfo marks its slots as
 * cleared, current or locked. Update turns a press and release on one polygon collider into a
 * LevelInfoContext push, while a guide event can open a slot's stage info directly.
 */
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class MapView : BaseView
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null whenever the view's GameObject is
    /// inactive, for example after OnExit.
    /// </summary>
    public static MapView Instance;

    /// <summary>
    /// Dark grey, 90/255 on each channel. DisplayMapInfo paints it on the images of locked stage
    /// slots.
    /// </summary>
    private Color coverColor = new Color(90f / 255f, 90f / 255f, 90f / 255f);
    /// <summary>
    /// Colour a pressed slot image is put back to. Every press in Update overwrites it with that
    /// image's own current colour, so white only matters before the first press.
    /// </summary>
    private Color originalColor = Color.white;

    /// <summary>
    /// When true, Update returns before reading the mouse. OnPause sets it, and OnEnter and
    /// OnResume clear it.
    /// </summary>
    [HideInInspector]
    public bool isStopRaycast;

    /// <summary>
    /// Shared config lists read in Init. stageDataList is indexed by the slot indexes that
    /// MapChoose holds.
    /// </summary>
    private List<ChapterData> chapterDataList;
    private List<StageData> stageDataList;
    private Dictionary<string, StageData> stageDataDictionary;
    /// <summary>
    /// Chapter number whose stage id list contains the profile's progress stage. Chapters above it
    /// are locked, and DisplayMapInfo treats this chapter stage by stage.
    /// </summary>
    private int currentHighChapter;
    /// <summary>
    /// The profile's MainMissionProgress id. It must be a key of stageDataDictionary and, on the
    /// return path, must parse as an integer.
    /// </summary>
    private string currentStageId;
    /// <summary>
    /// Stage id taken from the shared game data rather than from the profile. On the return path it
    /// is compared with currentStageId to choose which chapter to show.
    /// </summary>
    private string fightStageId;
    /// <summary>
    /// The progress stage's nextStageId; the value "-1" selects the no-next-stage branch in Init.
    /// </summary>
    private string nextStageId;
    /// <summary>
    /// Holds the progress chapter at first. Init then overwrites it with its remainder modulo 3 to
    /// pick a map prefab, so afterwards it no longer holds a chapter number.
    /// </summary>
    private int currentChapter;
    /// <summary>
    /// Chapter containing fightStageId. Like currentChapter, it is reduced modulo 3 in the branches
    /// that show it.
    /// </summary>
    private int fightChapter;

    /// <summary>
    /// Name of the slot collider that was under the pointer at press time. ColorRestore empties it,
    /// and a release then no longer matches any slot.
    /// </summary>
    private string colliderName;
    private Transform chapterParent;
    /// <summary>
    /// Static, so it outlives this view instance. It holds the chapter whose map is shown, and the
    /// next Init reads it to see whether the shown chapter has fallen below the highest one.
    /// </summary>
    private static int tempChapter;
    /// <summary>
    /// Chapter number of the last config entry. It sets the length of both per-chapter arrays.
    /// </summary>
    private int chapterCount;
    private GameObject mapObj;
    private Button chapterBtn;
    private Text chapterText;
    /// <summary>
    /// Holds only unlocked buttons, chapters 1 to currentHighChapter in order, so index chapter - 1
    /// reaches that chapter's button.
    /// </summary>
    private List<Button> chapterBtnList;
    private bool isClickChapterBtn = false;
    private Button buttonReturn;

    /// <summary>
    /// Polygon colliders of the seven stage slots on the current map. They are looked up again each
    /// time mapObj is rebuilt.
    /// </summary>
    private PolygonCollider2D map1Collider;
    private PolygonCollider2D map2Collider;
    private PolygonCollider2D map3Collider;
    private PolygonCollider2D map4Collider;
    private PolygonCollider2D map5Collider;
    private PolygonCollider2D map6Collider;
    private PolygonCollider2D map7Collider;

    /// <summary>
    /// Images on Button_1 to Button_7. Their colour is tinted while pressed and restored on
    /// release.
    /// </summary>
    private Image map1Image;
    private Image map2Image;
    private Image map3Image;
    private Image map4Image;
    private Image map5Image;
    private Image map6Image;
    private Image map7Image;
    /// <summary>
    /// parentTran is the fight anchor on the map. prefab also acts as a guard so the fighting
    /// animation is spawned only once per map build, and fightingObj is the spawned instance.
    /// </summary>
    private Transform parentTran;
    private GameObject prefab;
    private GameObject fightingObj;

    private Button chestRewardBtn;
    /// <summary>
    /// Red dot on the chest button. RefreshChest shows it only for chest state 1.
    /// </summary>
    private GameObject redPointObj;
    /// <summary>
    /// Chapter whose chest the chest button shows and opens. It starts at the progress chapter and
    /// follows chapter clicks and some return paths.
    /// </summary>
    private int currentChestChapter;
    /// <summary>
    /// Per-chapter flags at index chapter - 1. A 1 means Init has already handled the first pass of
    /// that chapter, so the chest award is not repeated.
    /// </summary>
    private int[] ChapterFirstPassArray;
    /// <summary>
    /// Per-chapter chest state at index chapter - 1: 0 preview, 1 ready to claim, 2 claimed. It is
    /// read again from PlayerPrefsX before each use.
    /// </summary>
    private int[] chestRewardArray;

    void OnEnable()
    {
        Instance = this;
        // GuideUse listens only while the view is enabled. OnDisable removes the same handler, so
        // SetActive toggles never leave a duplicate subscription.
        XJEventManager.Instance.AddListener("GUIDE_EVENT_BLOCK", GuideUse);
    }

    void OnDisable()
    {
        Instance = null;
        XJEventManager.Instance.RemoveListener("GUIDE_EVENT_BLOCK", GuideUse);
    }

    // 初始化
    private void Init()
    {
        // Child paths are fixed names in the view's prefab. Transform.Find returns null for a
        // missing child, and the GetComponent call on that null then throws.
        chestRewardBtn = transform.Find("chestReward").GetComponent<Button>();
        redPointObj = transform.Find("chestReward/Image").gameObject;

        buttonReturn = transform.Find("Button_close").GetComponent<Button>();
        chapterParent = transform.Find("scrollrect/mask/content").transform;
        chapterBtnList = new List<Button>();
        // The view works on references to the shared config lists, not on copies.
        stageDataList = StrategyGameData.Instance.stageDataConfig.stageDataList;
        chapterDataList = StrategyGameData.Instance.chapterConfig.ChapterDataList;
        stageDataDictionary = StrategyGameData.Instance.stageDataConfig.stageDataDictionary;
        currentStageId = StrategyGameData.Instance.profile.MainMissionProgress;
        // The progress id must be a key of the dictionary; otherwise the indexer throws
        // KeyNotFoundException before any button is built.
        nextStageId = stageDataDictionary[currentStageId].nextStageId;
        fightStageId = StrategyGameData.Instance.currentStageId;
        
        // 玩家当前等级和玩家最高等级不一样
        for (int i = 0; i < chapterDataList.Count; i++)
        {
            // Scans every chapter's stage id list. If an id matches nothing, the chapter fields
            // keep their default 0; if it matches several lists, the last match wins.
            for (int j = 0; j < chapterDataList[i].chapterList.Count; j++)
            {
                if (chapterDataList[i].chapterList[j] == currentStageId)
                {
                    currentChapter = chapterDataList[i].chapter;
                    currentHighChapter = currentChapter;
                    currentChestChapter = currentChapter;
                }
                if (chapterDataList[i].chapterList[j] == fightStageId)
                {
                    fightChapter = chapterDataList[i].chapter;
                }
            }
        }

        string path = "View/HomeScene/Button_chapter";
        // The chapter button prefab is loaded once and instantiated once for each chapter.
        GameObject oPrefab = Resources.Load(path) as GameObject;

        // The config list must end with the highest chapter. For example, entries for chapters 1
        // to 10 give chapterCount 10 and array indexes 0 to 9.
        chapterCount = chapterDataList[chapterDataList.Count - 1].chapter;
        ChapterFirstPassArray = new int[chapterCount];
        chestRewardArray = new int[chapterCount];

        // Chapter numbers are 1-based. The button name "chapter" + i gives names such as chapter1
        // and chapter2.
        for (int i = 1; i <= chapterCount; ++i)
        {
            chapterBtn = Instantiate(oPrefab).GetComponent<Button>();
            chapterBtn.gameObject.name = "chapter" + i;
            // SetParent keeps the world transform by default, so the scale is reset to one
            // afterwards.
            chapterBtn.transform.SetParent(chapterParent);
            chapterBtn.transform.localScale = Vector3.one;
            // Chapters above the highest one reached get a disabled button with sprite 2. They get
            // no click handler and are left out of chapterBtnList.
            if (i > currentHighChapter)
            {
                chapterBtn.enabled = false;
                chapterBtn.image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[2];
            }
            else if (i == currentHighChapter)
            {
                // Scrolls the content so a chapter past the sixth is in view: y = 320 + (chapter -
                // 1) * 100, so chapter 8 gives 1020. In a non-none entry mode the fight chapter's
                // offset is used instead. This runs only while the highest chapter's button is
                // being built.
                if(i > 6)
                {
                    if(HomeSceneManager.enterHomeSceneMode == EnterHomeSceneMode.none)
                    {
                        chapterParent.localPosition = new Vector3(chapterParent.localPosition.x, 320 + (i - 1) * 100, 0);
                    }
                    else
                    {
                        chapterParent.localPosition = new Vector3(chapterParent.localPosition.x, 320 + (fightChapter - 1) * 100, 0);
                    }
                   
                }
                // MapChapterBtn receives its chapter number and passes it back through
                // OnChapterButtonClick when clicked.
                chapterBtn.GetComponent<MapChapterBtn>().Initialize(i, OnChapterButtonClick);
                chapterBtnList.Add(chapterBtn);
            }
            else
            {
                // Chapters below the highest are wired the same way as the highest, without the
                // scroll adjustment.
                chapterBtn.GetComponent<MapChapterBtn>().Initialize(i, OnChapterButtonClick);
                chapterBtnList.Add(chapterBtn);
            }
            chapterText = chapterBtn.transform.Find("Text").GetComponent<Text>();
            // The label is localized text key "15", a space and the chapter number, on every
            // button, locked ones included.
            chapterText.text = LTLocalization.GetText("15") + " " + i;
        }

        // Stays empty only if no branch below sets it. A non-negative chapter modulo 3 is 0, 1 or
        // 2, and each of those has a case.
        string mapPath = string.Empty;
        // Non-none entry mode takes the branch that compares the fought stage with progress. The
        // mode is set back to none at its end, so the next Init takes the plain branch unless it
        // is set again.
        if (HomeSceneManager.enterHomeSceneMode != EnterHomeSceneMode.none)
        {
            // First-pass flags are read with default 0 and length chapterCount.
            ChapterFirstPassArray = PlayerPrefsX.GetIntArray("ChapterFirstPass",0, chapterCount);
            // Any next stage id other than "-1" takes this branch; the else branch below covers
            // the last stage.
            if (nextStageId != "-1")
            {
                //玩家连续攻克多个关卡
                if (int.Parse(currentStageId) - int.Parse(fightStageId) == 1)
                {
                    // tempChapter still holds the chapter shown last time. If that chapter is now
                    // below the highest and its first-pass flag is 0, its chest is awarded once,
                    // and the map switches to the progress chapter.
                    if (tempChapter < currentHighChapter && ChapterFirstPassArray[tempChapter - 1] == 0)
                    {
                        // Shows the second child of that chapter's button, so the button prefab
                        // needs at least two children.
                        chapterBtnList[tempChapter - 1].transform.GetChild(1).gameObject.SetActive(true);
                        // The stored chest array is read first, so the states of other chapters
                        // are kept when the updated array is written back.
                        chestRewardArray = PlayerPrefsX.GetIntArray("ChestReward", 0, chapterCount);
                        chestRewardArray[tempChapter - 1] = 1;
                        PlayerPrefsX.SetIntArray("ChestReward", chestRewardArray);
                        // Setting the flag to 1 keeps this award from running again on a later
                        // return for the same chapter.
                        ChapterFirstPassArray[tempChapter - 1] = 1;
                        PlayerPrefsX.SetIntArray("ChapterFirstPass", ChapterFirstPassArray);

                        // tempChapter takes the real chapter number before the remainder replaces
                        // it. Chapters 1, 4, 7 load map1, chapters 2, 5, 8 load map2, and chapters
                        // 3, 6, 9 load map3.
                        tempChapter = currentChapter;
                        currentChapter %= 3;
                        switch (currentChapter)
                        {
                            case 1:
                                mapPath = "View/HomeScene/map1";
                                break;
                            case 2:
                                mapPath = "View/HomeScene/map2";
                                break;
                            case 0:
                                mapPath = "View/HomeScene/map3";
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Otherwise the fought chapter stays on screen, and the chest button
                        // follows it.
                        tempChapter = fightChapter;
                        currentChestChapter = fightChapter;
                        fightChapter %= 3;
                        switch (fightChapter)
                        {
                            case 1:
                                mapPath = "View/HomeScene/map1";
                                break;
                            case 2:
                                mapPath = "View/HomeScene/map2";
                                break;
                            case 0:
                                mapPath = "View/HomeScene/map3";
                                break;
                            default:
                                break;
                        }
                    }
                    
                }
                //玩家一直打同一关卡
                else
                {
                    // Progress is not exactly one step past the fought stage, so the fought
                    // chapter is shown and the chest button follows it.
                    tempChapter = fightChapter;
                    currentChestChapter = fightChapter;
                    fightChapter %= 3;
                    switch (fightChapter)
                    {
                        case 1:
                            mapPath = "View/HomeScene/map1";
                            break;
                        case 2:
                            mapPath = "View/HomeScene/map2";
                            break;
                        case 0:
                            mapPath = "View/HomeScene/map3";
                            break;
                        default:
                            break;
                    }
                }
            }
            //玩家没有下一关卡
            else
            {
                // Same first-pass check as above, but only the flag is written; no chest state is
                // set on this branch.
                if (tempChapter < currentHighChapter && ChapterFirstPassArray[tempChapter - 1] == 0)
                {
                    ChapterFirstPassArray[tempChapter - 1] = 1;
                    PlayerPrefsX.SetIntArray("ChapterFirstPass", ChapterFirstPassArray);

                    tempChapter = currentChapter;
                    currentChapter %= 3;
                    switch (currentChapter)
                    {
                        case 1:
                            mapPath = "View/HomeScene/map1";
                            break;
                        case 2:
                            mapPath = "View/HomeScene/map2";
                            break;
                        case 0:
                            mapPath = "View/HomeScene/map3";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Unlike the other fight-chapter branches, this one leaves currentChestChapter
                    // at the progress chapter.
                    tempChapter = fightChapter;
                    fightChapter %= 3;
                    switch (fightChapter)
                    {
                        case 1:
                            mapPath = "View/HomeScene/map1";
                            break;
                        case 2:
                            mapPath = "View/HomeScene/map2";
                            break;
                        case 0:
                            mapPath = "View/HomeScene/map3";
                            break;
                        default:
                            break;
                    }
                }

            }
            // Highlights the shown chapter's button with sprite 5. tempChapter must lie between 1
            // and currentHighChapter, because chapterBtnList holds only those buttons.
            chapterBtnList[tempChapter - 1].image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[5];

            // Loads one of the three map layouts chosen above. The instance is named after the
            // real chapter number, for example map8.
            GameObject oMapObj = Resources.Load(mapPath) as GameObject;
            mapObj = Instantiate(oMapObj);
            mapObj.name = "map" + tempChapter;
            mapObj.transform.SetParent(transform);
            mapObj.transform.localScale = Vector3.one;
            // Scale and local position are set after SetParent, which keeps the world transform.
            // The x offset of -136 moves the map left inside the view.
            mapObj.transform.localPosition = new Vector3(-136, 0, 0);
            // Sibling index 1 places the map right after the first child, so it draws above that
            // child and below the rest.
            mapObj.transform.SetSiblingIndex(1);

            // Each slot collider sits on a child named map1 to map7 under Button_1 to Button_7.
            // ColorRestore depends on those exact names.
            map1Collider = mapObj.transform.Find("Button_1/map1").GetComponent<PolygonCollider2D>();
            map2Collider = mapObj.transform.Find("Button_2/map2").GetComponent<PolygonCollider2D>();
            map3Collider = mapObj.transform.Find("Button_3/map3").GetComponent<PolygonCollider2D>();
            map4Collider = mapObj.transform.Find("Button_4/map4").GetComponent<PolygonCollider2D>();
            map5Collider = mapObj.transform.Find("Button_5/map5").GetComponent<PolygonCollider2D>();
            map6Collider = mapObj.transform.Find("Button_6/map6").GetComponent<PolygonCollider2D>();
            map7Collider = mapObj.transform.Find("Button_7/map7").GetComponent<PolygonCollider2D>();

            // Binds slot j % 7 of the shown chapter to stage index j + i * 7, where i is the
            // chapter's position in chapterDataList. For example, entry 1 with stage 4 gives map5
            // and index 11. Slots past a chapter's stage count are not initialized here.
            for (int i = 0; i < chapterDataList.Count; i++)
            {
                for (int j = 0; j < chapterDataList[i].chapterList.Count; j++)
                {
                    if (chapterDataList[i].chapter == tempChapter)
                    {
                        switch (j % 7)
                        {
                            case 0:
                                map1Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 1:
                                map2Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 2:
                                map3Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 3:
                                map4Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 4:
                                map5Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 5:
                                map6Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 6:
                                map7Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // The tinted images are on the Button_n parents, not on the collider children.
            map1Image = mapObj.transform.Find("Button_1").GetComponent<Image>();
            map2Image = mapObj.transform.Find("Button_2").GetComponent<Image>();
            map3Image = mapObj.transform.Find("Button_3").GetComponent<Image>();
            map4Image = mapObj.transform.Find("Button_4").GetComponent<Image>();
            map5Image = mapObj.transform.Find("Button_5").GetComponent<Image>();
            map6Image = mapObj.transform.Find("Button_6").GetComponent<Image>();
            map7Image = mapObj.transform.Find("Button_7").GetComponent<Image>();

            // Resetting the mode means the next Init takes the plain branch unless the mode is set
            // again.
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.none;
        }
        else
        {
            // Plain entry shows the progress chapter and highlights its button. The stored
            // first-pass and chest arrays are not touched here.
            chapterBtnList[currentHighChapter - 1].image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[5];
            // tempChapter takes the chapter number before currentChapter becomes its remainder
            // modulo 3.
            tempChapter = currentChapter;
            currentChapter %= 3;
            switch (currentChapter)
            {
                case 1:
                    mapPath = "View/HomeScene/map1";
                    break;
                case 2:
                    mapPath = "View/HomeScene/map2";
                    break;
                case 0:
                    mapPath = "View/HomeScene/map3";
                    break;
                default:
                    break;
            }
            // Same map build as in the return branch: instantiate, parent, reset the transform,
            // then place it at sibling index 1.
            GameObject oMapObj = Resources.Load(mapPath) as GameObject;
            mapObj = Instantiate(oMapObj);
            mapObj.name = "map" + tempChapter;
            mapObj.transform.SetParent(transform);
            mapObj.transform.localScale = Vector3.one;
            mapObj.transform.localPosition = new Vector3(-136, 0, 0);
            mapObj.transform.SetSiblingIndex(1);

            // The colliders are fetched again from the new map instance, because the fields may
            // still point into an earlier map.
            map1Collider = mapObj.transform.Find("Button_1/map1").GetComponent<PolygonCollider2D>();
            map2Collider = mapObj.transform.Find("Button_2/map2").GetComponent<PolygonCollider2D>();
            map3Collider = mapObj.transform.Find("Button_3/map3").GetComponent<PolygonCollider2D>();
            map4Collider = mapObj.transform.Find("Button_4/map4").GetComponent<PolygonCollider2D>();
            map5Collider = mapObj.transform.Find("Button_5/map5").GetComponent<PolygonCollider2D>();
            map6Collider = mapObj.transform.Find("Button_6/map6").GetComponent<PolygonCollider2D>();
            map7Collider = mapObj.transform.Find("Button_7/map7").GetComponent<PolygonCollider2D>();

            // Same slot binding as above: slot j % 7 receives stage index j + i * 7.
            for (int i = 0; i < chapterDataList.Count; i++)
            {
                for (int j = 0; j < chapterDataList[i].chapterList.Count; j++)
                {
                    if (chapterDataList[i].chapter == tempChapter)
                    {
                        switch (j % 7)
                        {
                            case 0:
                                map1Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 1:
                                map2Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 2:
                                map3Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 3:
                                map4Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 4:
                                map5Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 5:
                                map6Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            case 6:
                                map7Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // Image references for the press tint in Update, taken from the new map.
            map1Image = mapObj.transform.Find("Button_1").GetComponent<Image>();
            map2Image = mapObj.transform.Find("Button_2").GetComponent<Image>();
            map3Image = mapObj.transform.Find("Button_3").GetComponent<Image>();
            map4Image = mapObj.transform.Find("Button_4").GetComponent<Image>();
            map5Image = mapObj.transform.Find("Button_5").GetComponent<Image>();
            map6Image = mapObj.transform.Find("Button_6").GetComponent<Image>();
            map7Image = mapObj.transform.Find("Button_7").GetComponent<Image>();
        }
        // Both branches end with tempChapter as the shown chapter. DisplayMapInfo then flags and
        // locks its slots, and RefreshChest shows the chest of currentChestChapter.
        DisplayMapInfo(tempChapter);
        RefreshChest();
    }

    public void OnChapterButtonClick(int id)
    {
        // Receives a 1-based chapter number from MapChapterBtn. The chest button switches to that
        // chapter before the map is rebuilt.
        isClickChapterBtn = true;
        currentChestChapter = id;
        RefreshChest();
        // Clearing prefab lets DisplayMapInfo spawn a new fighting animation, because the old one
        // is a child of the map destroyed below.
        prefab = null;
        AudioManager.Instance.PlayTone("UI_Click");
        // The chosen button gets sprite 5 and every other unlocked button gets sprite 1. Locked
        // buttons are not in the list and keep sprite 2.
        for (int i = 0; i < chapterBtnList.Count; i++)
        {
            if (i + 1 == id)
            {
                chapterBtnList[i].image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[5];
            }
            else
            {
                chapterBtnList[i].image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[1];
            }
        }
        // Updates the static tempChapter, so the next Init compares against the chapter clicked
        // last.
        tempChapter = id;
        // Destroy takes effect at the end of the frame, but mapObj is reassigned at once, so every
        // lookup below reaches the new instance.
        Destroy(mapObj);
        string mapPath = string.Empty;
        // id is reused for the remainder while tempChapter keeps the chapter number. Chapter 5,
        // for example, gives 2 and loads map2.
        id %= 3;
        switch (id)
        {
            case 1:
                mapPath = "View/HomeScene/map1";
                break;
            case 2:
                mapPath = "View/HomeScene/map2";
                break;
            case 0:
                mapPath = "View/HomeScene/map3";
                break;
            default:
                break;
        }
        GameObject oMapObj = Resources.Load(mapPath) as GameObject;
        mapObj = Instantiate(oMapObj);
        mapObj.name = "map" + tempChapter;
        mapObj.transform.SetParent(transform);
        mapObj.transform.localScale = Vector3.one;
        mapObj.transform.localPosition = new Vector3(-136, 0, 0);
        mapObj.transform.SetSiblingIndex(1);

        // Colliders and images are fetched again from the new map, because the old references
        // point into the destroyed one.
        map1Collider = mapObj.transform.Find("Button_1/map1").GetComponent<PolygonCollider2D>();
        map2Collider = mapObj.transform.Find("Button_2/map2").GetComponent<PolygonCollider2D>();
        map3Collider = mapObj.transform.Find("Button_3/map3").GetComponent<PolygonCollider2D>();
        map4Collider = mapObj.transform.Find("Button_4/map4").GetComponent<PolygonCollider2D>();
        map5Collider = mapObj.transform.Find("Button_5/map5").GetComponent<PolygonCollider2D>();
        map6Collider = mapObj.transform.Find("Button_6/map6").GetComponent<PolygonCollider2D>();
        map7Collider = mapObj.transform.Find("Button_7/map7").GetComponent<PolygonCollider2D>();

        // Binds slots to stage indexes j + i * 7 for the clicked chapter, as Init does.
        for (int i = 0; i < chapterDataList.Count; i++)
        {
            for (int j = 0; j < chapterDataList[i].chapterList.Count; j++)
            {
                if (chapterDataList[i].chapter == tempChapter)
                {
                    switch (j % 7)
                    {
                        case 0:
                            map1Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        case 1:
                            map2Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        case 2:
                            map3Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        case 3:
                            map4Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        case 4:
                            map5Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        case 5:
                            map6Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        case 6:
                            map7Collider.GetComponent<MapChoose>().Initialize(j + i * 7);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        map1Image = mapObj.transform.Find("Button_1").GetComponent<Image>();
        map2Image = mapObj.transform.Find("Button_2").GetComponent<Image>();
        map3Image = mapObj.transform.Find("Button_3").GetComponent<Image>();
        map4Image = mapObj.transform.Find("Button_4").GetComponent<Image>();
        map5Image = mapObj.transform.Find("Button_5").GetComponent<Image>();
        map6Image = mapObj.transform.Find("Button_6").GetComponent<Image>();
        map7Image = mapObj.transform.Find("Button_7").GetComponent<Image>();

        // RefreshChest already ran at the top with the new currentChestChapter, so only the slot
        // states are refreshed here.
        DisplayMapInfo(tempChapter);
    }

    // 注册
    private void Register()
    {
        // Uses buttons found in Init, which is why InitOnce calls Init first.
        buttonReturn.onClick.AddListener(OnClickButtonReturn);
        chestRewardBtn.onClick.AddListener(OnClickButtonChestReward);
    }

    private void OnClickButtonChestReward()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // Passes the chapter and its stored chest state to a new context. OnResume reads the
        // stored state again when this view resumes.
        ContextManager.Instance.Push(new ChestRewardContext(currentChestChapter, GetChestState(currentChestChapter)));
    }

    private ChestState GetChestState(int chestChapter)
    {
        // Reads the array fresh on each call, so changes written since the last read are seen.
        // chestChapter must lie between 1 and chapterCount.
        chestRewardArray = PlayerPrefsX.GetIntArray("ChestReward", 0, chapterCount);
        switch (chestRewardArray[chestChapter - 1])
        {
            case 0:
                return ChestState.Preview;
            case 1:
                return ChestState.Unreceived;
            case 2:
                return ChestState.Received;
            default:
                break;
        }
        // Any stored value outside 0 to 2 is treated as Preview.
        return ChestState.Preview;
    }

    private void RefreshChest()
    {
        // Reads the stored chest states again before choosing the icon.
        chestRewardArray = PlayerPrefsX.GetIntArray("ChestReward", 0, chapterCount);

        Sprite[] oChestIcon = WarriorGameData.Instance.UISpriteArray.chestRweardIcon;

        // The sprite index equals the stored state, and the red dot shows only for state 1. A
        // value outside 0 to 2 leaves the button unchanged.
        switch (chestRewardArray[currentChestChapter - 1])
        {
            case 0:
                chestRewardBtn.image.sprite = oChestIcon[0];
                redPointObj.SetActive(false);
                break;
            case 1:
                chestRewardBtn.image.sprite = oChestIcon[1];
                redPointObj.SetActive(true);
                break;
            case 2:
                chestRewardBtn.image.sprite = oChestIcon[2];
                redPointObj.SetActive(false);
                break;
            default:
                break;
        }
    }

    public override void InitOnce(BaseContext context)
    {
        // Order matters: Init finds the buttons that Register then wires up.
        base.InitOnce(context);
        Init();
        Register();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Reactivates the GameObject that OnExit deactivates. Clearing isStopRaycast lets Update
        // read clicks again.
        gameObject.SetActive(true);
        isStopRaycast = false;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // Blocks map clicks in Update while the view is paused.
        isStopRaycast = true;
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Clicks resume, and the chest icon is read again from storage, so a state changed while
        // paused shows up.
        isStopRaycast = false;
        RefreshChest();
    }

    private void GuideUse(object sender, EventArgs e)
    {
        // The cast expects every GUIDE_EVENT_BLOCK to carry a GuideEvent; any other EventArgs type
        // throws InvalidCastException.
        GuideEvent guideEvent = (GuideEvent)e;
        string guideObjParent = guideEvent.GuideGameObj;

        // Only these four guide ids open a stage. GuideGameObj is compared with the names map1 to
        // map7, and the first match opens its stage info without the press and release in Update.
        // The start notification after the chain is posted even if no name matches.
        switch (guideEvent.GuideId)
        {
            case "11003":
            case "14003":
            case "16003":
            case "17003":
                if (guideObjParent == map1Collider.name)
                {
                    map1Image.color = originalColor;
                    int index = map1Collider.GetComponent<MapChoose>().mapIndex;
                    // mapIndex is the stage index that Init or OnChapterButtonClick gave this
                    // slot. The pushed context gets that stage's id.
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                else if (guideObjParent == map2Collider.name)
                {
                    map2Image.color = originalColor;
                    int index = map2Collider.GetComponent<MapChoose>().mapIndex;
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                else if (guideObjParent == map3Collider.name)
                {
                    map3Image.color = originalColor;
                    int index = map3Collider.GetComponent<MapChoose>().mapIndex;
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                else if (guideObjParent == map4Collider.name)
                {
                    map4Image.color = originalColor;
                    int index = map4Collider.GetComponent<MapChoose>().mapIndex;
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                else if (guideObjParent == map5Collider.name)
                {
                    map5Image.color = originalColor;
                    int index = map5Collider.GetComponent<MapChoose>().mapIndex;
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                else if (guideObjParent == map6Collider.name)
                {
                    map6Image.color = originalColor;
                    int index = map6Collider.GetComponent<MapChoose>().mapIndex;
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                else if (guideObjParent == map7Collider.name)
                {
                    map7Image.color = originalColor;
                    int index = map7Collider.GetComponent<MapChoose>().mapIndex;
                    ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
                }
                // 关卡信息打开后，引导其开始按钮（12001、15001、18001、21002）
                XJEventManager.Instance.PostNotification("GUIDE_EVENT_START", this, new GuideEvent(guideEvent.guideData.NextID));
                break;
            default:
                break;
        }
    }

    void Update()
    {
        // Input is ignored while the view is paused or while a guide view exists.
        if (isStopRaycast || GuideView_.Instance != null)
        {
            return;
        }

        // The three branches form one click. Press records the first slot under the pointer and
        // its colour, hold tints that slot while the pointer stays on it, and release opens its
        // stage only if it is still the same slot. The Vector3 becomes a Vector2 in OverlapPoint,
        // which drops z.
        if (Input.GetMouseButtonDown(0))
        {
            // 鼠标点击时获取点击点的坐标
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // 判断点击点是否与多边形碰撞体发生碰撞
            if (map1Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                // The colour is saved before any tint, so release and ColorRestore put back
                // exactly the colour that was there.
                originalColor = map1Image.color;
                colliderName = map1Collider.name;
            }
            else if (map2Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                originalColor = map2Image.color;
                colliderName = map2Collider.name;
            }
            else if (map3Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                originalColor = map3Image.color;
                colliderName = map3Collider.name;
            }
            else if (map4Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                originalColor = map4Image.color;
                colliderName = map4Collider.name;
            }
            else if (map5Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                originalColor = map5Image.color;
                colliderName = map5Collider.name;
            }
            else if (map6Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                originalColor = map6Image.color;
                colliderName = map6Collider.name;
            }
            else if (map7Collider.OverlapPoint(mousePosition))
            {
                AudioManager.Instance.PlayTone("UI_Click");
                originalColor = map7Image.color;
                colliderName = map7Collider.name;
            }
            
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (map1Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map1Collider.name)
                {
                    // Pressed-state tint, 180/255 grey, applied only while the pointer is still on
                    // the slot pressed first.
                    map1Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    // The pointer moved onto another slot. ColorRestore resets the pressed slot
                    // and empties colliderName, so this click can no longer complete, and the tint
                    // does not come back even if the pointer returns.
                    ColorRestore();
                }
            }
            else if (map2Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map2Collider.name)
                {
                    map2Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    ColorRestore();
                }
            }
            else if (map3Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map3Collider.name)
                {
                    map3Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    ColorRestore();
                }
            }
            else if (map4Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map4Collider.name)
                {
                    map4Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    ColorRestore();
                }
            }
            else if (map5Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map5Collider.name)
                {
                    map5Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    ColorRestore();
                }
            }
            else if (map6Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map6Collider.name)
                {
                    map6Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    ColorRestore();
                }
            }
            else if (map7Collider.OverlapPoint(mousePosition))
            {
                if (colliderName == map7Collider.name)
                {
                    map7Image.color = new Color(180f / 255f, 180f / 255f, 180f / 255f);
                }
                else
                {
                    ColorRestore();
                }
            }
            else
            {
                // The pointer is off every slot, so the press is cancelled the same way.
                ColorRestore();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // The release position is converted to world space in the same way as at press time.
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Both the position and colliderName must match, so a cancelled press or a release on
            // another slot opens nothing.
            if (map1Collider.OverlapPoint(mousePosition) && colliderName == map1Collider.name)
            {
                map1Image.color = originalColor;
                int index = map1Collider.GetComponent<MapChoose>().mapIndex;
                // Opens the stage info for stageDataList at this slot's mapIndex. The index must
                // lie within the list.
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            else if (map2Collider.OverlapPoint(mousePosition) && colliderName == map2Collider.name)
            {
                map2Image.color = originalColor;
                int index = map2Collider.GetComponent<MapChoose>().mapIndex;
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            else if (map3Collider.OverlapPoint(mousePosition) && colliderName == map3Collider.name)
            {
                map3Image.color = originalColor;
                int index = map3Collider.GetComponent<MapChoose>().mapIndex;
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            else if (map4Collider.OverlapPoint(mousePosition) && colliderName == map4Collider.name)
            {
                map4Image.color = originalColor;
                int index = map4Collider.GetComponent<MapChoose>().mapIndex;
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            else if (map5Collider.OverlapPoint(mousePosition) && colliderName == map5Collider.name)
            {
                map5Image.color = originalColor;
                int index = map5Collider.GetComponent<MapChoose>().mapIndex;
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            else if (map6Collider.OverlapPoint(mousePosition) && colliderName == map6Collider.name)
            {
                map6Image.color = originalColor;
                int index = map6Collider.GetComponent<MapChoose>().mapIndex;
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            else if (map7Collider.OverlapPoint(mousePosition) && colliderName == map7Collider.name)
            {
                map7Image.color = originalColor;
                int index = map7Collider.GetComponent<MapChoose>().mapIndex;
                ContextManager.Instance.Push(new LevelInfoContext(stageDataList[index].id));
            }
            
        }
    }

    /// <summary>
    /// Compares colliderName with the names map1 to map7, puts originalColor back on that slot's
    /// image, then empties the name. An empty or unknown name does nothing, so repeated calls
    /// change nothing.
    /// </summary>
    void ColorRestore()
    {
        switch (colliderName)
        {
            case "map1":
                map1Image.color = originalColor;
                colliderName = string.Empty;
                break;
            case "map2":
                map2Image.color = originalColor;
                colliderName = string.Empty;
                break;
            case "map3":
                map3Image.color = originalColor;
                colliderName = string.Empty;
                break;
            case "map4":
                map4Image.color = originalColor;
                colliderName = string.Empty;
                break;
            case "map5":
                map5Image.color = originalColor;
                colliderName = string.Empty;
                break;
            case "map6":
                map6Image.color = originalColor;
                colliderName = string.Empty;
                break;
            case "map7":
                map7Image.color = originalColor;
                colliderName = string.Empty;
                break;
            default:
                break;
        }
    }

    // 点击击返回
    void OnClickButtonReturn()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // Pops the top entry of the ContextManager stack.
        ContextManager.Instance.Pop();
    }

    private void DisplayMapInfo(int currentDisplayChapter)
    {
        // Chapters below the highest one show all seven flags. A chapter above it gets no changes
        // here, and the highest chapter is handled slot by slot below.
        if (currentDisplayChapter < currentHighChapter)
        {
            mapObj.transform.Find("flag/flag1").gameObject.SetActive(true);
            mapObj.transform.Find("flag/flag2").gameObject.SetActive(true);
            mapObj.transform.Find("flag/flag3").gameObject.SetActive(true);
            mapObj.transform.Find("flag/flag4").gameObject.SetActive(true);
            mapObj.transform.Find("flag/flag5").gameObject.SetActive(true);
            mapObj.transform.Find("flag/flag6").gameObject.SetActive(true);
            mapObj.transform.Find("flag/flag7").gameObject.SetActive(true);
        }
        else if (currentDisplayChapter == currentHighChapter)
        {
            // For each stage in stageDataList, looks for the same id in the highest chapter's
            // stage id list. On a match, k is the stage's position in that chapter and k % 7 is
            // its slot.
            for (int i = 0; i < stageDataList.Count; i++)
            {
                for (int j = 0; j < chapterDataList.Count; j++)
                {
                    for (int k = 0; k < chapterDataList[j].chapterList.Count; k++)
                    {
                        if (currentHighChapter == chapterDataList[j].chapter && chapterDataList[j].chapterList[k] == stageDataList[i].id)
                        {
                            int stageSlot = k % 7;
                            // Compares the stageNum at index k + j * 7 + 1 with the progress
                            // stage's stageNum; entry 1 with position 2 reads index 10. A lower
                            // value counts as cleared and shows that slot's flag.
                            if (stageDataList[k + j * 7 + 1].stageNum < stageDataDictionary[currentStageId].stageNum)
                            {

                                switch (stageSlot)
                                {
                                    case 0:
                                        mapObj.transform.Find("flag/flag1").gameObject.SetActive(true);
                                        break;
                                    case 1:
                                        mapObj.transform.Find("flag/flag2").gameObject.SetActive(true);
                                        break;
                                    case 2:
                                        mapObj.transform.Find("flag/flag3").gameObject.SetActive(true);
                                        break;
                                    case 3:
                                        mapObj.transform.Find("flag/flag4").gameObject.SetActive(true);
                                        break;
                                    case 4:
                                        mapObj.transform.Find("flag/flag5").gameObject.SetActive(true);
                                        break;
                                    case 5:
                                        mapObj.transform.Find("flag/flag6").gameObject.SetActive(true);
                                        break;
                                    case 6:
                                        mapObj.transform.Find("flag/flag7").gameObject.SetActive(true);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (stageDataList[k + j * 7 + 1].stageNum == stageDataDictionary[currentStageId].stageNum)
                            {
                                // If the matching stage is the last one in stageDataList, every
                                // later slot is greyed with coverColor and its collider disabled.
                                // Slot 0 covers Button_2 to Button_7, slot 5 covers only Button_7,
                                // and slot 6 covers none.
                                if (i == stageDataList.Count - 1)
                                {
                                    switch (stageSlot)
                                    {
                                        case 0:
                                            mapObj.transform.Find("Button_2").GetComponent<Image>().color = coverColor;
                                            map2Collider.enabled = false;
                                            mapObj.transform.Find("Button_3").GetComponent<Image>().color = coverColor;
                                            map3Collider.enabled = false;
                                            mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
                                            map4Collider.enabled = false;
                                            mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
                                            map5Collider.enabled = false;
                                            mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
                                            map6Collider.enabled = false;
                                            mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                            map7Collider.enabled = false;
                                            break;
                                        case 1:
                                            mapObj.transform.Find("Button_3").GetComponent<Image>().color = coverColor;
                                            map3Collider.enabled = false;
                                            mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
                                            map4Collider.enabled = false;
                                            mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
                                            map5Collider.enabled = false;
                                            mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
                                            map6Collider.enabled = false;
                                            mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                            map7Collider.enabled = false;
                                            break;
                                        case 2:
                                            mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
                                            map4Collider.enabled = false;
                                            mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
                                            map5Collider.enabled = false;
                                            mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
                                            map6Collider.enabled = false;
                                            mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                            map7Collider.enabled = false;
                                            break;
                                        case 3:
                                            mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
                                            map5Collider.enabled = false;
                                            mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
                                            map6Collider.enabled = false;
                                            mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                            map7Collider.enabled = false;
                                            break;
                                        case 4:
                                            mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
                                            map6Collider.enabled = false;
                                            mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                            map7Collider.enabled = false;
                                            break;
                                        case 5:
                                            mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                            map7Collider.enabled = false;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // PlayerPrefs.GetInt returns 0 for a missing key. With no stored
                                // ClearanceStage, or a stored 0, the fighting animation is placed
                                // on the progress slot.
                                if (PlayerPrefs.GetInt("ClearanceStage") == 0)
                                {
                                    switch (stageSlot)
                                    {
                                        case 0:
                                            // The anchor is flag/fight1 to fight7, chosen by slot.
                                            // The prefab check allows one spawn per map build, and
                                            // the Spine SkeletonAnimation is scaled by 120 and set
                                            // to the animation named "animation".
                                            parentTran = mapObj.transform.Find("flag/fight1").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        case 1:
                                            parentTran = mapObj.transform.Find("flag/fight2").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        case 2:
                                            parentTran = mapObj.transform.Find("flag/fight3").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        case 3:
                                            parentTran = mapObj.transform.Find("flag/fight4").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        case 4:
                                            parentTran = mapObj.transform.Find("flag/fight5").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        case 5:
                                            parentTran = mapObj.transform.Find("flag/fight6").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        case 6:
                                            parentTran = mapObj.transform.Find("flag/fight7").transform;
                                            if (prefab == null)
                                            {
                                                prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
                                                fightingObj = Instantiate(prefab);
                                                fightingObj.transform.SetParent(parentTran);
                                                fightingObj.transform.localPosition = Vector3.zero;
                                                fightingObj.transform.localScale = Vector3.one * 120;
                                                fightingObj.GetComponent<SkeletonAnimation>().AnimationName = "animation";
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // With a nonzero ClearanceStage, the progress slot counts as
                                    // cleared and its flag shows. The shown chapter's chest moves
                                    // from 0 to 1, while states 1 and 2 are left as they are.
                                    chestRewardArray = PlayerPrefsX.GetIntArray("ChestReward", 0, chapterCount);
                                    if (chestRewardArray[tempChapter - 1] == 0)
                                    {
                                        chestRewardArray[tempChapter - 1] = 1;
                                        PlayerPrefsX.SetIntArray("ChestReward", chestRewardArray);
                                    }
                                    switch (stageSlot)
                                    {
                                        case 0:
                                            mapObj.transform.Find("flag/flag1").gameObject.SetActive(true);
                                            break;
                                        case 1:
                                            mapObj.transform.Find("flag/flag2").gameObject.SetActive(true);
                                            break;
                                        case 2:
                                            mapObj.transform.Find("flag/flag3").gameObject.SetActive(true);
                                            break;
                                        case 3:
                                            mapObj.transform.Find("flag/flag4").gameObject.SetActive(true);
                                            break;
                                        case 4:
                                            mapObj.transform.Find("flag/flag5").gameObject.SetActive(true);
                                            break;
                                        case 5:
                                            mapObj.transform.Find("flag/flag6").gameObject.SetActive(true);
                                            break;
                                        case 6:
                                            mapObj.transform.Find("flag/flag7").gameObject.SetActive(true);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            else if (stageDataList[k + j * 7 + 1].stageNum > stageDataDictionary[currentStageId].stageNum)
                            {
                                switch (stageSlot)
                                {
                                    case 0:
                                        mapObj.transform.Find("Button_1").GetComponent<Image>().color = coverColor;
                                        map1Collider.enabled = false;
                                        break;
                                    case 1:
                                        mapObj.transform.Find("Button_2").GetComponent<Image>().color = coverColor;
                                        map2Collider.enabled = false;
                                        break;
                                    case 2:
                                        mapObj.transform.Find("Button_3").GetComponent<Image>().color = coverColor;
                                        map3Collider.enabled = false;
                                        break;
                                    case 3:
                                        mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
                                        map4Collider.enabled = false;
                                        break;
                                    case 4:
                                        mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
                                        map5Collider.enabled = false;
                                        break;
                                    case 5:
                                        mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
                                        map6Collider.enabled = false;
                                        break;
                                    case 6:
                                        mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
                                        map7Collider.enabled = false;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

}
