/*
 * Drives the stage design screen: a category bar opens an item list, and picking an item swaps a
 * scene prefab, the music track or the two-member crew on stage. A category click runs
 * UpdateItemList, which slides the old list away, rebuilds it with LoadItems and restores the
 * stored choice. An item click goes through OnItemClick to SetScene, which calls Replace or
 * ChangeCrewDress. SetScene then updates m_PartyDict and writes the prefab names to
 * contestData.m_CurDanceStageData. Init must build m_PartyDict before the first list loads,
 * because LoadItems reads it. The step signal shows or hides the panel, and the music success
 * signal moves the music choice off the built-in tracks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;

//主宰黑白台页面代码
public class ContestDesignStageControl : GameView
{

    /// 滑动条类型控制
    [SerializeField]
    TallenorScrollControl m_ScrollCategory;
    /// 滑动条控制
    [SerializeField]
    TallenorScrollControl m_ScrollItem;
    /// 场景根目录
    [SerializeField]
    Transform m_SceneRoot;
    /// 默认装饰物
    [SerializeField]
    GameObject m_Decoration;
    /// 默认地板
    [SerializeField]
    GameObject m_SceneFloor;
    /// 默认声效
    [SerializeField]
    GameObject m_SceneSound;
    /// 默认音乐
    public GameObject m_Scene_music;
    /// 场景管理, 用于黑白台物品的替换
    [SerializeField]
    ContestSceneManager m_SceneManager;

    /// <summary>
    /// The highlighted category. The click handlers compare it by reference to ignore repeat
    /// clicks, and they set it before the list coroutine starts.
    /// </summary>
    ContestCategoryButton m_SelectedCategoryButton;
    /// <summary>
    /// The highlighted item in the current list. LoadItems sets it from stored state and
    /// OnItemClick sets it on a pick. OnPlayMusicSuccess clears it when it is a music item.
    /// </summary>
    ContestItemButton m_SelectedItemButton;

    /// <summary>
    /// Maps each category to the number of its chosen item, counted from 1. Teammates is never a
    /// key; the crew choice lives in contestData.playerCrewIndex instead.
    /// </summary>
    Dictionary<ContestCategory, int> m_PartyDict;

    [Inject]
    public ContestStepControlSignal stepSignal { get; set; }

    [Inject]
    public ContestData contestData { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    [Inject]
    public MusicManager musicManager { get; set; }

    /// <summary>
    /// Raised when the player's own song plays; it is handled by OnPlayMusicSuccess.
    /// </summary>
    [Inject]
    public MusicSuccessPlaySignal successPlaySignal { get; set; }

    /// <summary>
    /// 黑白台装修数量控制
    /// </summary>
    public Dictionary<ContestCategory, int> PartyDict
    {
        get
        {
            // Returns the live dictionary, so a caller that edits it changes what SaveSceneData
            // writes next.
            return m_PartyDict;
        }
    }


    [SerializeField]
    GameObject environmentParent;
    [SerializeField]
    GameObject homeButton;
    [SerializeField]
    GameObject nextStepButton;
    [SerializeField]
    ParticleSystem nextStepParticle;
    [SerializeField]
    GameObject designStageMainUIPanel;
    /// <summary>
    /// Set by the first item click or the first music success, so the next button's pop-in tween
    /// runs once. Init resets it to false.
    /// </summary>
    private bool haveShowNextButton = false;

    /// <summary>
    /// 当类目条选择点击
    /// </summary>
    public Action<ContestCategoryButton> OnSelectCategory;
    /// <summary>
    /// 当子项被点击
    /// </summary>
    public Action<ContestItemButton> onItemClick = (t) => { };

    /// <summary>
    /// Null-checked at each use. Picking a built-in track deselects it and a music success selects
    /// it, so the two music choices toggle against each other.
    /// </summary>
    ContestItemButton appleMusicButton;
    bool applemusicEnable;

    /// <summary>
    /// Paired with RemoveListeners, which drops the same two handlers before the base class runs
    /// its own.
    /// </summary>
    protected override void AddListeners()
    {
        stepSignal.AddListener(PartyStepCommond);

        this.successPlaySignal.AddListener(this.OnPlayMusicSuccess);

        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        stepSignal.RemoveListener(PartyStepCommond);
        this.successPlaySignal.RemoveListener(this.OnPlayMusicSuccess);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        InitScene();
        InitCategories();

        // Starts the default track looping if one is assigned. SetScene later replaces this object
        // when a track is picked.
        if (m_Scene_music != null)
        {
            TallenorAudio.PlayTargetSound(m_Scene_music, true);
        }

        this.haveShowNextButton = false;
        // Scale zero keeps the next button invisible until a first choice pops it in.
        this.nextStepButton.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// 场景初始化
    /// </summary>
    private void InitScene()
    {
        // Each call rebuilds the dictionary, which resets Floor, Decoration, Sound and Music to
        // item 1. SaveSceneData therefore yields four names.
        m_PartyDict = new Dictionary<ContestCategory, int>();
        m_PartyDict.Add(ContestCategory.Floor, 1);
        m_PartyDict.Add(ContestCategory.Decoration, 1);
        m_PartyDict.Add(ContestCategory.Sound, 1);
        m_PartyDict.Add(ContestCategory.Music, 1);

        // Stores the default layout at once, so contestData holds stage data even if the player
        // changes nothing.
        contestData.m_CurDanceStageData = SaveSceneData();
    }

    /// <summary>
    /// 装载类目条
    /// </summary>
    private void InitCategories()
    {
        // Buttons are created under the category grid in this list order. Teammates has a button
        // but no m_PartyDict entry.
        var categories = new List<ContestCategory>() { ContestCategory.Music, ContestCategory.Decoration, ContestCategory.Floor, ContestCategory.Sound, ContestCategory.Teammates };

        /// 装载类目条.
        foreach (ContestCategory category in categories)
        {
            var button = ContestCategoryButton.Create(category, m_ScrollCategory.GridGroup.transform);
            button.onCategoryClick = this.OnCategoryClick;
            button.flurryKey = category.ToString();

            // Music is opened first. OnAutoCategoryClick marks it selected and starts the item
            // list coroutine for it.
            if (button.category == ContestCategory.Music)
            {
                this.OnAutoCategoryClick(button);
            }

            button.ClearButtonState();
        }
    }

    /// <summary>
    /// Blocks global touch and list scrolling during the whole swap and turns both back on at the
    /// end. The grid slides to local y -768 over 0.3 s, the old items are cleared, new ones load,
    /// and the grid slides back to 0 over 0.3 s. Each change therefore takes a little over 0.6 s.
    /// </summary>
    IEnumerator UpdateItemList(ContestCategory category)
    {
        ZenmeNia.TallenorMainController.Instance.TouchEnable = false;
        this.m_ScrollItem.ScrollRect.enabled = false;

        // 保证第一次列表为空，不受动画影响.  
        if (m_SelectedCategoryButton != null)
        {
            CCAction.MoveLocalY(m_ScrollItem.GridGroup.gameObject, -768f, 0.3f);
            yield return new WaitForSeconds(0.3f); //动画停顿
            yield return new WaitForEndOfFrame();
            m_ScrollItem.Clear();
            yield return new WaitForEndOfFrame();    // 清空动画
        }

        // 载入子项
        LoadItems(category);
        // Waits one frame after the new items are created before sliding the grid back in.
        yield return new WaitForEndOfFrame(); 	// 载入动画
        CCAction.MoveLocalY(m_ScrollItem.GridGroup.gameObject, 0f, 0.3f);
        yield return new WaitForSeconds(0.3f);

        this.m_ScrollItem.ScrollRect.enabled = true;
        ZenmeNia.TallenorMainController.Instance.TouchEnable = true;
    }

    /// <summary>
    /// 默认点击按钮事件
    /// </summary>
    /// <param name="button"></param>
    void OnAppleMusicButtonClick(ContestItemButton button)
    {
        GameMusicControl.Instance.OnClickPickMusicButton();
    }

    /// <summary>
    /// 装载列表
    /// </summary>
    /// <param name="category"></param>
    void LoadItems(ContestCategory category)
    {
        // 设置Grid
        m_ScrollItem.GridGroup.SetInfo(PartyCategoryExtensions.GetGridInfo(category));

        // 实例Grid的子项并设置index跟随该category情况.
        int count = PartyCategoryExtensions.GetCount(category);
        // Creates GetCount(category) buttons and chooses lock state, name and selection for each.
        for (int i = 0; i < count; i++)
        {
            int itemButtonIndex = 0;

            // Teammates numbers its items from 0 and the other categories from 1. With a count of
            // 3, Floor gets 1, 2, 3 and Teammates gets 0, 1, 2.
            if (category == ContestCategory.Teammates)
            {
                itemButtonIndex = i;
            }
            else
            {
                itemButtonIndex = i + 1;
            }

            var button = ContestItemButton.Create(category, itemButtonIndex, m_ScrollItem.GridGroup.transform);
            button.onItemClick = this.OnItemClick;

            // One key serves as the object name, the analytics key and the lock state key.
            var rvKey = PartyCategoryExtensions.GetRVKey(category, itemButtonIndex);

            button.name = rvKey;

            button.flurryKey = rvKey;

            // Lock state depends on the number, not on the category. Numbers 2 and 5 are Vip, 4 is
            // See, and the rest are Free. Floor item i=1 (number 2) is Vip, and so is Teammates
            // item i=2.
            var state = (itemButtonIndex == 2 || itemButtonIndex == 5) ? TallenorLockType.Vip : (itemButtonIndex == 4 ? TallenorLockType.See : TallenorLockType.Free);

            button.SetLockState(state, rvKey);

            if (category != ContestCategory.Teammates)
            {
                // A music item is marked only while no picked song is active; otherwise the picked
                // song stands as the music choice.
                if (category == ContestCategory.Music)
                {
                    if (!this.contestData.havePickedSong && itemButtonIndex == m_PartyDict[category])
                    {
                        button.Selected = true;
                        m_SelectedItemButton = button;
                    }
                }
                else
                {
                    // Matches the stored number from m_PartyDict. Only one number is stored per
                    // category, so at most one button matches.
                    if (itemButtonIndex == m_PartyDict[category])
                    {
                        button.Selected = true;
                        m_SelectedItemButton = button;
                    }
                }
            }
            else
            {
                // -1 means no crew, which maps to the first Teammates button (number 0).
                // OnItemClick sets -1 when that button is picked.
                if (this.contestData.playerCrewIndex == -1)
                {
                    if (i == 0)
                    {
                        button.Selected = true;
                        m_SelectedItemButton = button;
                    }
                }
                else if (this.contestData.playerCrewIndex == i)
                {
                    button.Selected = true;
                    m_SelectedItemButton = button;
                }
            }
        }

        // 初始化Grid大小.
        m_ScrollItem.InitSize();
        // Called after every item exists, so the size is computed from the full list.
        m_ScrollItem.SetGridEnable(true);
    }

    /// <summary>
    /// 类目条点击
    /// </summary>
    /// <param name="button"></param>
    void OnCategoryClick(ContestCategoryButton button)
    {
        // A repeat click returns early, so the list is not rebuilt.
        if (button == m_SelectedCategoryButton)
            return;

        if (m_SelectedCategoryButton != null)
            m_SelectedCategoryButton.Selected = false;

        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;

        if (OnSelectCategory != null)
            OnSelectCategory(button);

        // The coroutine reads the category captured here, not any later selection.
        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
    }

    /// <summary>
    /// Runs the same selection steps as OnCategoryClick; InitCategories uses it to open Music at
    /// start.
    /// </summary>
    void OnAutoCategoryClick(ContestCategoryButton button)
    {
        if (button == m_SelectedCategoryButton)
            return;

        if (m_SelectedCategoryButton != null)
            m_SelectedCategoryButton.Selected = false;

        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;

        if (OnSelectCategory != null)
            OnSelectCategory(button);

        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
    }

    /// <summary>
    /// 当子项被点击
    /// </summary>
    /// <param name="button"></param>
    void OnItemClick(ContestItemButton button)
    {
        // Runs before the repeat click check, so even a click on the already selected item can pop
        // in the next button. The button scales from 0 to 1 in 0.3 s with elastic easing. After a
        // 0.3 s delay it then pulses between 1 and 1.1 every second.
        if (!this.haveShowNextButton)
        {
            this.haveShowNextButton = true;
            LeanTween.scale(this.nextStepButton, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic).onComplete = () =>
            {
                LeanTween.scale(this.nextStepButton, Vector3.one * 1.1f, 1f).setLoopPingPong().setDelay(0.3f);
            };
            this.nextStepParticle.Play();
        }

        // 重复点击.
        if (m_SelectedItemButton == button)
            return;

        // This number is used only for the analytics string. Teammates adds 1 so both kinds count
        // from 1; Teammates m_index 0 gives "…_1_free" when unlocked.
        int itemButtonIndex;

        string crewEntryPoint = string.Empty;

        string rvStatus = string.Empty;

        GameButtonStateControl buttonStateControl = button.GetComponentInChildren<GameButtonStateControl>();

        TallenorLockableStateControl.LabelState labelState = buttonStateControl.CurLabelState;

        // Maps the button's label state to a status text: GetFree gives "RV", Lock gives "IAP",
        // and anything else gives "free".
        if (labelState == TallenorLockableStateControl.LabelState.GetFree)
        {
            rvStatus = "RV";
        }
        else if (labelState == TallenorLockableStateControl.LabelState.Lock)
        {
            rvStatus = "IAP";
        }
        else
        {
            rvStatus = "free";
        }

        if (button.m_Category == ContestCategory.Teammates)
        {
            itemButtonIndex = button.m_index + 1;
        }
        else
        {
            itemButtonIndex = button.m_index;
        }

        crewEntryPoint = string.Format("{0}_{1}_{2}", CCEnum.Get(button.m_Category, 0), itemButtonIndex.ToString(), rvStatus);

        // Teammates item 0 is the no crew entry. It moves the selection and slides the crew off
        // stage, then returns before SetScene. onItemClick is not raised and the stage data is not
        // saved again.
        if (button.m_Category == ContestCategory.Teammates && button.m_index == 0)
        {
            if (m_SelectedItemButton != null)
            {
                m_SelectedItemButton.Selected = false;
            }

            m_SelectedItemButton = button;
            m_SelectedItemButton.Selected = true;
            this.ChangeCrewDress(-1, false); // 注意-1表示不更改Crew.
            return;
        }

        if (m_SelectedItemButton != null)
            m_SelectedItemButton.Selected = false;

        m_SelectedItemButton = button;
        m_SelectedItemButton.Selected = true;

        // Passes m_index as stored on the button, not the shifted analytics number, so scene
        // prefab lookup uses the LoadItems numbering.
        SetScene(button.m_Category, button.m_index);

        // 加入事件.
        this.onItemClick(button);
    }

    /// <summary>
    /// 切换场景中物品
    /// </summary>
    /// <param name="category">物品种类</param>
    /// <param name="index">模型在list的位置</param>
    void SetScene(ContestCategory category, int index)
    {
        // The name is looked up for every category, but the Teammates case does not use it.
        string modelName = PartyCategoryExtensions.GetItemScenePrefabsName(category, index);
        switch (category)
        {
            case ContestCategory.Decoration:
                // The field is passed by ref so it points at the new instance. The next swap in
                // this category then removes that instance.
                Replace(ref m_Decoration, modelName);
                break;
            case ContestCategory.Floor:
                Replace(ref m_SceneFloor, modelName);
                break;
            case ContestCategory.Sound:
                Replace(ref m_SceneSound, modelName);
                break;
            // Picking a built-in track drops any picked song: it clears the song data, deselects
            // the picked song button and pauses the music manager. The new prefab then plays in a
            // loop.
            case ContestCategory.Music:
                Replace(ref m_Scene_music, modelName);
                contestData.m_CurDanceMusicIndex = index;
                TallenorAudio.PlayTargetSound(m_Scene_music, true);

                this.contestData.havePickedSong = false;
                this.contestData.pickedSongInfo = null;

                if (this.appleMusicButton != null)
                {
                    this.appleMusicButton.Selected = false;
                }

                this.musicManager.MusicPause();

                break;
            case ContestCategory.Teammates:
                this.ChangeCrewDress(index, true);
                break;
        }

        // Teammates has no key, so its choice lives only in contestData.playerCrewIndex.
        if (category != ContestCategory.Teammates && m_PartyDict.ContainsKey(category))
            m_PartyDict[category] = index;

        // Saves again after every change, so contestData always matches the current dictionary.
        contestData.m_CurDanceStageData = SaveSceneData();
    }

    // 替换
    void Replace(ref GameObject obj, string path)
    {
        // An old object with a ShowModelFadeView is handed to its Close, which fades it and
        // destroys the fade view's own object after 1 s. Without a fade view, the old object is
        // destroyed at once. The new prefab is placed under m_SceneRoot keeping its local
        // transform and is named after its path.
        if (obj != null)
        {
            ShowModelFadeView FadeView = obj.GetComponentInChildren<ShowModelFadeView>();
            if (FadeView != null) FadeView.Close(); else Destroy(obj);
        }
        obj = TallenorLoad.Instantiate(path, m_SceneRoot, TallenorLoad.TransStayOption.Local);
        obj.name = path;

        /// 所有场景子项都启用粒子效果, 默认自动播放而已.
        ParticleSystem[] Ps = obj.GetComponentsInChildren<ParticleSystem>();
        // Plays every particle system under the new object as soon as it is created.
        for (int i = 0; i < Ps.Length; i++)
        {
            Ps[i].Play();
        }
    }

    /// <summary>
    /// 控制黑白台Crew的换装
    /// </summary>
    /// <param name="index">Crew的索引</param>
    /// <param name="isShow">需要显示还是隐藏, true:显示</param>
    private void ChangeCrewDress(int index, bool isShow)
    {
        // The index is stored before any animation, so a later LoadItems reselects this crew even
        // if the animation is cut short. The previous coroutine and both entities' tweens are
        // stopped, so a quick second pick does not fight the first move. m_TeamRoleEnitities needs
        // at least two entries.
        contestData.playerCrewIndex = index; //改变数据.

        if (null != m_ControlCrewCor)
        {
            StopCoroutine(m_ControlCrewCor);
        }
        LeanTween.cancel(m_SceneManager.m_TeamRoleEnitities[0].gameObject);
        LeanTween.cancel(m_SceneManager.m_TeamRoleEnitities[1].gameObject);
        m_ControlCrewCor = StartCoroutine(ControlCrew(index, isShow));
    }
    /// <summary>
    /// Handle to the running ControlCrew coroutine, so ChangeCrewDress can stop it.
    /// </summary>
    Coroutine m_ControlCrewCor;

    /// <summary>
    /// Seconds per 5 units of travel; it scales both slide durations in ControlCrew.
    /// </summary>
    private float standTime = 0.2f; /// 这个设置很关键, 设置越小, crew被更新越快.
    /// <summary>
    /// 换装协程
    /// </summary>
    private IEnumerator ControlCrew(int index, bool isShow)
    {
        // The show path activates both members, slides them out to ±6, applies the new crew data
        // one frame apart, and slides them in to ±1 with easeOutBack. It then switches them to
        // their standby loops. The hide path slides them out to ±6 and deactivates them.
        float duration = 0f;
        if (isShow)
        {
            //显示
            m_SceneManager.m_TeamRoleEnitities[0].gameObject.SetActive(true);
            m_SceneManager.m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy_NoLoop);
            m_SceneManager.m_TeamRoleEnitities[1].gameObject.SetActive(true);
            m_SceneManager.m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy_NoLoop);

            // Durations come from entity 0's x position only, and entity 1 mirrors it on the other
            // side. From x = -1, the slide out takes (-1 - -6) / 5 × 0.2 = 0.2 s. Once at -6, the
            // slide back in takes (-1 - -6) / 5 × 0.2 = 0.2 s.
            duration = (m_SceneManager.m_TeamRoleEnitities[0].transform.localPosition.x - -6f) / 5f * standTime;
            LeanTween.moveLocalX(m_SceneManager.m_TeamRoleEnitities[0].gameObject, -6f, duration);
            LeanTween.moveLocalX(m_SceneManager.m_TeamRoleEnitities[1].gameObject, 6f, duration);
            yield return new WaitForSeconds(duration);

            /// 这个参数最好调整.
            duration = (-1f - m_SceneManager.m_TeamRoleEnitities[0].transform.localPosition.x) / 5 * standTime;
            // roles[0] and roles[1] of the chosen crew go to the two stage members, with one frame
            // between them.
            GameCrewRoleTeamDataModel data = contestData.GetCrewData(index);
            m_SceneManager.SetCrewData(m_SceneManager.m_TeamRoleEnitities[0], data.roles[0]);
            yield return new WaitForEndOfFrame();
            m_SceneManager.SetCrewData(m_SceneManager.m_TeamRoleEnitities[1], data.roles[1]);
            yield return new WaitForEndOfFrame();

            LeanTween.moveLocalX(m_SceneManager.m_TeamRoleEnitities[0].gameObject, -1, duration).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(m_SceneManager.m_TeamRoleEnitities[1].gameObject, 1, duration).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(duration);

            // Switches from the no-loop standby clip to the two standby clips with automatic
            // switching.
            m_SceneManager.m_TeamRoleEnitities[0].Animation.Play(contestData.ContestStandBy01);
            m_SceneManager.m_TeamRoleEnitities[0].Animation.SetAutoSwithEnable(true);
            m_SceneManager.m_TeamRoleEnitities[1].Animation.Play(contestData.ContestStandBy02);
            m_SceneManager.m_TeamRoleEnitities[1].Animation.SetAutoSwithEnable(true);
        }
        else
        {
            duration = (m_SceneManager.m_TeamRoleEnitities[0].transform.localPosition.x - -6f) / 5f * standTime;
            LeanTween.moveLocalX(m_SceneManager.m_TeamRoleEnitities[0].gameObject, -6f, duration);
            LeanTween.moveLocalX(m_SceneManager.m_TeamRoleEnitities[1].gameObject, 6f, duration);
            yield return new WaitForSeconds(duration);
            m_SceneManager.m_TeamRoleEnitities[0].gameObject.SetActive(false);
            m_SceneManager.m_TeamRoleEnitities[1].gameObject.SetActive(false);
        }
    }

    private bool haveRecord;
    private void PartyStepCommond(ContestStep step)
    {
        // Only the DesignStage step shows this screen; every other step hides it.
        bool isShow = (step == ContestStep.DesignStage);
        if (isShow)
        {
            ShowUI();

            // haveRecord is set at most once, the first time this step is shown while
            // applemusicEnable is true.
            if (!haveRecord)
            {
                if (this.applemusicEnable == true)
                {
                    haveRecord = true;
                }
            }
        }
        else
        {
            HideUI();
        }
    }

    void ShowUI()
    {
        // Slides the home button to x 65 and the panel to x 0 over 0.3 s. The next button is
        // activated only when the panel arrives.
        LeanTween.moveLocalX(this.homeButton, 65, 0.3f);
        LeanTween.moveLocalX(this.designStageMainUIPanel, 0, 0.3f).onComplete = () =>
        {
            this.nextStepButton.SetActive(true);
        };

        // After HideUI, the pulse restarts from scale 1 without the pop-in.
        if (this.haveShowNextButton)
        {
            LeanTween.cancel(this.nextStepButton);
            this.nextStepButton.transform.localScale = Vector3.one;
            LeanTween.scale(this.nextStepButton, Vector3.one * 1.1f, 1f).setLoopPingPong();
        }
    }

    void HideUI()
    {
        // Mirrors ShowUI: the next button is hidden at once, and the panel and home button slide
        // out over 0.3 s.
        this.nextStepButton.SetActive(false);
        LeanTween.moveLocalX(this.designStageMainUIPanel, 400, 0.3f);
        LeanTween.moveLocalX(this.homeButton, -65, 0.3f);
    }

    /// <summary>
    /// 保存当前黑白台装修数据
    /// </summary>
    /// <returns></returns>
    private string[] SaveSceneData()
    {
        // Writes one prefab name per dictionary key, in the dictionary's enumeration order. Every
        // key holds a number counted from 1.
        string[] sceneData = new string[m_PartyDict.Count];
        int i = 0;
        foreach (var item in m_PartyDict.Keys)
        {
            sceneData[i] = PartyCategoryExtensions.GetItemScenePrefabsName(item, m_PartyDict[item]);
            i++;
        }
        return sceneData;
    }


    private void OnPlayMusicSuccess()
    {
        // A song played from outside can also be the first choice, so this repeats OnItemClick's
        // pop-in. The button is activated here first.
        if (!this.haveShowNextButton)
        {
            this.haveShowNextButton = true;
            this.nextStepButton.transform.localScale = Vector3.zero;
            this.nextStepButton.SetActive(true);
            LeanTween.scale(this.nextStepButton, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic).onComplete = () =>
            {
                LeanTween.scale(this.nextStepButton, Vector3.one * 1.1f, 1f).setLoopPingPong().setDelay(0.3f);
            };
        }

        // Stops the built-in track and sets the music index to 0. m_PartyDict still holds the last
        // built-in track, so the saved stage data keeps its name.
        TallenorAudio.StopTargetSound(m_Scene_music);
        contestData.m_CurDanceMusicIndex = 0;
        // Deselects a music item if one is selected, so only the picked song button shows as
        // chosen.
        if (this.m_SelectedItemButton != null && this.m_SelectedItemButton.m_Category == ContestCategory.Music)
        {
            this.m_SelectedItemButton.Selected = false;
            this.m_SelectedItemButton = null;
        }

        if (appleMusicButton != null)
        {
            appleMusicButton.Selected = true;
        }
    }
}
