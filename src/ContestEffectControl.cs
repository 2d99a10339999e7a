/*
 * Runs the contest's effect menu. Clicking a category button slides that category's item layer in
 * from local x 131 to 0 with LeanTween. Clicking an item spawns its scene prefab under
 * effectParent and records it in showEffectDic under a key built from category and index. Non-body
 * effects stay on screen and are not spawned twice while alive, but the single body-effect slot is
 * replaced on each click. After any click, Update waits hideTime seconds and then slides the open
 * layer out and clears the selection. A guide hand is parented first to the body-effect button,
 * then to the first item of each panel that opens, and is hidden once an item is used.
 */
using ZenmeNia;
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

// 场上效果需求
public class ContestEffectControl : GameView
{
    // 肢体类
    [SerializeField] GameObject m_BodyEffect;
    // 场景类
    [SerializeField] GameObject m_SceneEffect;
    // 场景光
    [SerializeField] GameObject m_SceneLight;
    // 互动类
    [SerializeField] GameObject m_Interactive;

    // 肢体特效版面
    [SerializeField] GameObject m_BodyEffectItemPanel;
    // 场景特效版面
    [SerializeField] GameObject m_SceneEffectItemPanel;
    // 场景光版面
    [SerializeField] GameObject m_SceneLightItemPanel;
    // 互动版面
    [SerializeField] GameObject m_InteractiveItemPanel;

    // 类别选择按钮
    [SerializeField] GameObject m_CategoryRoot;

    /// <summary>
    /// Parent for every spawned effect prefab; InstantiateOrCreate places them with
    /// TransStayOption.Local.
    /// </summary>
    [SerializeField] Transform effectParent;

    /// <summary>
    /// A single hint object that ShowHandGuide reparents to its target, so only one hint shows at a
    /// time.
    /// </summary>
    [SerializeField] GameObject GuideHand;

    /// <summary>
    /// 当前显示的特效层
    /// </summary>
    GameObject m_SelectedLayer;

    /// <summary>
    /// 当前选中的类别按钮
    /// </summary>
    ContestCategoryButton m_SelectedCategoryButton;

    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    /// <summary>
    /// 记录屏幕上显示的道具
    /// </summary>
    Dictionary<string, GameObject> showEffectDic;
    /// <summary>
    /// 开多少秒后特效层自动隐藏
    /// </summary>
    float hideTime = 5;

    /// <summary>
    /// Seconds since the last category or item click; both click handlers reset it to 0, so any
    /// interaction restarts the auto-hide countdown.
    /// </summary>
    float curTime = 0;
    bool isShow = false;
    /// <summary>
    /// Holds the BodyEffect button found by InitCategories; if several buttons have that category,
    /// the last one found is kept.
    /// </summary>
    ContestCategoryButton danceeffectButton;

    Coroutine m_MoveCoroutine;

    [Inject]
    public RequestShowEmojiSingal showEmojiSignal { get; set; }

    protected override void AddListeners()
    {
        // The dictionary is created here and not at declaration, so OnItemClick and
        // RemoveListeners rely on AddListeners having run first.
        showEffectDic = new Dictionary<string, GameObject>();
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        // Tracked effects are destroyed so they do not outlive the view; null entries are ones
        // Unity has already destroyed.
        foreach (var item in showEffectDic.Values)
        {
            if (item != null)
                Destroy(item);
        }
        showEffectDic.Clear();
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        Init();
        transform.SetLocal_X(300);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        InitCategories();
    }

    /// <summary>
    /// 初始化类别按钮
    /// </summary>
    void InitCategories()
    {
        // Every ContestCategoryButton under m_CategoryRoot reports to OnCategoryClick, and the
        // BodyEffect one also gets the guide hand.
        var buttons = m_CategoryRoot.GetComponentsInChildren<ContestCategoryButton>();
        foreach (var item in buttons)
        {
            item.onCategoryClick = OnCategoryClick;
            if (item.category == ContestCategory.BodyEffect)
            {
                danceeffectButton = item;
                ShowHandGuide(item.transform);
            }
        }
    }

    /// <summary>
    /// Returns the item panel whose first child receives the guide hand once the matching layer has
    /// slid in; any other category gives null.
    /// </summary>
    GameObject GetGuidePanel(ContestCategory category)
    {
        switch (category)
        {
            case ContestCategory.BodyEffect:
                return m_BodyEffectItemPanel;

            case ContestCategory.SceneEffect:
                return m_SceneEffectItemPanel;

            case ContestCategory.SceneLight:
                return m_SceneLightItemPanel;

            case ContestCategory.Interactive:
                return m_InteractiveItemPanel;
        }
        return null;
    }

    /// <summary>
    /// 获取道具层
    /// </summary>
    /// <param name="category"></param>
    /// <returns></returns>
    GameObject GetLayer(ContestCategory category)
    {
        // Returns the layer that slides in and out for a category; any other category gives null.
        switch (category)
        {
            case ContestCategory.BodyEffect:
                return m_BodyEffect;

            case ContestCategory.SceneEffect:
                return m_SceneEffect;

            case ContestCategory.SceneLight:
                return m_SceneLight;

            case ContestCategory.Interactive:
                return m_Interactive;
        }
        return null;
    }

    /// <summary>
    /// 按钮按下事件
    /// </summary>
    /// <param name="button"></param>
    void OnCategoryClick(ContestCategoryButton button)
    {
        // Clicking the already selected button does nothing, and it does not reset the auto-hide
        // timer either.
        if (button == m_SelectedCategoryButton)
        {
            return;
        }
        if (m_SelectedCategoryButton != null)
        {
            m_SelectedCategoryButton.Selected = false;
        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;
        SetLayer(button.category);
        isShow = true;
        curTime = 0;
    }

    /// <summary>
    /// 设置显示层
    /// </summary>
    /// <param name="category"></param>
    void SetLayer(ContestCategory category)
    {
        GameObject layer = GetLayer(category);

        // 点击到已选中按钮,什么都不做
        if (layer == m_SelectedLayer)
        {
            return;
        }

        float delay = 0f;
        //【动画时间】用LeanTween的动画来处理，时间为0.3s，用InSine缓动函数来处理。
        //左右移动动画不会反复 需要用哪层移动一下就行
        if (m_SelectedLayer != null)
        {
            // Stops any running tween on the old layer so a half-finished slide-in does not fight
            // the slide-out.
            LeanTween.cancel(m_SelectedLayer);
            // Duration scales with the distance left to 131, at 0.3 s per 130 units. A layer at 0
            // takes 131/130*0.3 ≈ 0.30 s, and a layer at 65 takes 66/130*0.3 ≈ 0.15 s.
            var time = Mathf.Abs(m_SelectedLayer.transform.localPosition.x - 131f) / 130f * 0.3f;
            LeanTween.moveLocalX(m_SelectedLayer, 131f, time).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                m_SelectedLayer.gameObject.SetActive(false);
                // m_SelectedLayer only switches once the slide-out has finished, so until then it
                // still points to the old layer.
                m_SelectedLayer = layer;
                layer.transform.SetLocal_X(131f);
                layer.gameObject.SetActive(true);

                // The new layer always starts at 131 and takes a fixed 0.3 s to reach 0; only then
                // does the guide hand move into its panel.
                LeanTween.moveLocalX(layer, 0f, 0.3f).setEase(LeanTweenType.easeInSine).onComplete = () =>
                {
                    var guideParent = GetGuidePanel(category).transform.GetChild(0);
                    ShowHandGuide(guideParent);
                };
            });
            delay += 0.6f;
        }
        else
        {
            // With no layer open, the new one is selected at once and slides straight in.
            m_SelectedLayer = layer;
            layer.transform.SetLocal_X(131f);
            layer.gameObject.SetActive(true);
            LeanTween.cancel(layer);
            LeanTween.moveLocalX(layer, 0, 0.3f).setEase(LeanTweenType.easeInSine).onComplete = () =>
            {
                var guideParent = GetGuidePanel(category).transform.GetChild(0);
                ShowHandGuide(guideParent);
            };
            delay += 0.3f;
        }

        delay += 0.1f;

        // ContestEffectButton components found under the layer are pointed at OnItemClick.
        var buttons = layer.GetComponentsInChildren<ContestEffectButton>();
        foreach (var item in buttons)
        {
            item.onEffectClick = OnItemClick;
        }
    }


    IEnumerator showGuide(float time)
    {
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// 子item按钮点击
    /// </summary>
    /// <param name="category"></param>
    /// <param name="index"></param>
    void OnItemClick(ContestCategory category, int index)
    {
        var key = string.Empty;
        isShow = true;
        curTime = 0;
        if (category != ContestCategory.BodyEffect)//接受的特效 在场景上显示不消除
        {
            // For example, category value 2 with index 3 gives "effect_2_3". If that object is
            // still alive the click returns without spawning a copy; a destroyed entry falls
            // through and is spawned again.
            key = string.Format("effect_{0}_{1}", (int)category, index);
            if (showEffectDic.ContainsKey(key))
            {
                if (showEffectDic[key] != null)
                    return;
            }
        }
        else//应战
        {
            // All body effects share one key, so a new one destroys the previous one and only one
            // exists at a time.
            key = "handEffect";
            if (showEffectDic.ContainsKey(key))
            {
                if (showEffectDic[key] != null)
                    Destroy(showEffectDic[key]);
            }
        }
        var path = category.GetItemScenePrefabsName(index);

        var go = TallenorLoad.InstantiateOrCreate(path, effectParent, TallenorLoad.TransStayOption.Local);
        // Objects under these two keys are moved to layer 12.
        if (key == "handEffect" || key == "effect_11_4")
        {
            go.MoveToLayer(12);
        }
        if (go == null)
            return;

        // Adds a new key or overwrites a destroyed entry under an existing one.
        if (!showEffectDic.ContainsKey(key))
        {
            showEffectDic.Add(key, go);
        }
        else
        {
            showEffectDic[key] = go;
        }
        var particleSystemArray = go.GetComponentsInChildren<ParticleSystem>();
        if (particleSystemArray != null)
        {
            foreach (var ps in particleSystemArray)
            {
                ps.Play();
            }
        }


        AudioSource source = go.GetComponent<AudioSource>();
        // Sound plays only when the prefab has an AudioSource and TallenorAudio is switched on.
        if (source != null && TallenorAudio.IsOn)
        {
            TallenorAudio.PlayTargetSound(go);
        }

        ContestEffect effect = go.GetComponent<ContestEffect>();
        // Effects flagged flowCharacter get the current role's transform as Flower.
        if (effect != null && effect.flowCharacter)
        {
            effect.Flower = roleControl.CurRole.transform;
        }

        // Listeners, the emoji signal and the guide hand are updated only after a non-null object
        // was spawned.
        OnSelectEffect?.Invoke(category, index);
        showEmojiSignal.Dispatch(EmojiOpportunity.OnEffect);
        HideGuideHand();
    }

    /// <summary>
    /// Raised with the category and index of each effect that is spawned.
    /// </summary>
    public Action<ContestCategory, int> OnSelectEffect;

    /// <summary>
    /// 新手指导手指提示
    /// </summary>
    private void ShowHandGuide(Transform target)
    {
        //比赛页面第一次出现的时候，需要出现指引指到舞蹈特效栏
        GuideHand.SetActive(true);
        // Reparents the hand and zeroes its local position so it sits on the target's pivot.
        GuideHand.transform.SetParent(target);
        GuideHand.transform.localPosition = Vector3.zero;
    }

    public void HideGuideHand()
    {
        GuideHand.SetActive(false);
    }
    private void Update()
    {
        //当用户手动打开二级菜单后，二级菜单会在5秒内自动收起
        if (isShow)
        {
            // Adds deltaTime until curTime reaches hideTime (5 s), then moves the layer back to x
            // 131 in 0.3 s. The layer stays active, and the selection is cleared so the next
            // category click takes SetLayer's no-previous-layer branch.
            if (curTime < hideTime)
            {
                curTime += Time.deltaTime;
                return;
            }
            if (m_SelectedLayer != null)
            {
                LeanTween.moveLocalX(m_SelectedLayer, 131, 0.3f);
                if (m_SelectedCategoryButton != null)
                {
                    m_SelectedCategoryButton.Selected = false;
                }
                m_SelectedCategoryButton = null;
                m_SelectedLayer = null;
                isShow = false;
                curTime = 0;
            }
        }
    }
}
