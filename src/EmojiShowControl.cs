/*
 * One emoji bubble with two lifecycles. The three-argument CreateEmoji, used for on-head bubbles,
 * pops the bubble in by scale, holds it, then shrinks and destroys it. The four-argument version,
 * used for the panel feed, adds an avatar, grows the background, and after 2 s dispatches
 * EmojiCloseSignal with selfIndex before fading out. Emoji.type decides whether the image or the
 * text child shows the content.
 */
using ZenmeNia;
using System.Collections;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class EmojiShowControl : GameView
{

    [SerializeField]
    private RectTransform dialogBG;
    [SerializeField]
    private Image mainImage;

    [SerializeField]
    private Text contentText;

    [SerializeField]
    private Image head;

    [Inject]
    public EmojiCloseSignal closeSignal { get; set; }

    /// <summary>
    /// Set by both factories before InitData, which reads it.
    /// </summary>
    private Emoji m_Data;
    private float m_duration = 5f;

    private Coroutine showEmojiAnim;
    private Coroutine waitCor;

    [HideInInspector]
    public int selfIndex;

    [HideInInspector]
    public bool isInClose;
    public static EmojiShowControl CreateEmoji(Emoji data, Transform parent, string path)
    {
        var emojiShowControl = TallenorLoad.InstantiateOrCreate<EmojiShowControl>(path, parent, TallenorLoad.TransStayOption.Non);
        emojiShowControl.m_Data = data;
        emojiShowControl.InitData(true);
        emojiShowControl.Play();
        return emojiShowControl;
    }


    /// <summary>
    /// Returns null for null data, so callers must accept null. headTex must not be null, because
    /// its full area becomes a centred sprite shown at 70 by 70.
    /// </summary>
    public static EmojiShowControl CreateEmoji(Emoji data, Transform parent, string path, Texture2D headTex)
    {
        if (data == null)
        {
            return null;

        }
        var emojiShowControl = TallenorLoad.InstantiateOrCreate<EmojiShowControl>(path, parent, TallenorLoad.TransStayOption.Non);
        emojiShowControl.m_Data = data;
        emojiShowControl.InitData(false);

        emojiShowControl.head.sprite = Sprite.Create(headTex, new Rect(0, 0, headTex.width, headTex.height), Vector2.one * 0.5f);
        emojiShowControl.head.GetComponent<RectTransform>().SetSize(new Vector2(70, 70));

        emojiShowControl.Wait();


        return emojiShowControl;
    }


    /// <summary>
    /// Hides both content children and then enables the one matching the type; any other type shows
    /// neither. needSetSize resizes the background to 120 by 60 for text only, and only on-head
    /// bubbles pass true.
    /// </summary>
    private void InitData(bool needSetSize)
    {
        mainImage.gameObject.SetActive(false);
        contentText.gameObject.SetActive(false);
        if (m_Data.type == EmojiType.Image)
        {
            mainImage.gameObject.SetActive(true);
            mainImage.SetSprite(m_Data.emojiContent, false);
        }
        else if (m_Data.type == EmojiType.Text)
        {
            if (needSetSize)
            {
                dialogBG.SetSize(new Vector2(120, 60));
            }
            contentText.gameObject.SetActive(true);
            contentText.text = m_Data.emojiContent;
        }
    }
    private void Play()
    {
        showEmojiAnim = StartCoroutine(EmojiAnim());
    }

    /// <summary>
    /// Timeline: the 0.2 s grow runs inside the 5 s hold, then a 0.2 s shrink, so the object is
    /// destroyed about 5.2 s after Play.
    /// </summary>
    private IEnumerator EmojiAnim()
    {
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.2f);
        yield return new WaitForSeconds(m_duration);


        LeanTween.scale(gameObject, Vector3.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    public void CloseEmoji()
    {
        StartCoroutine(CloseEmojiAnim());
    }



    private void Wait()
    {
        waitCor = StartCoroutine(WaitInPanel());
    }

    private IEnumerator WaitInPanel()
    {
        dialogBG.transform.localScale = Vector3.zero;
        LeanTween.scale(dialogBG.gameObject, Vector3.one, 0.2f);

        yield return new WaitForSeconds(2f);
        // Dispatched before the fade, so the panel drops this entry from its stack at once.
        closeSignal.Dispatch(selfIndex);

        CloseEmojiInPanel();

    }

    public void CloseEmojiInPanel()
    {
        if (isInClose)
        {
            return;
        }
        isInClose = true;
        StartCoroutine(EmojiAnimInPanel());
    }



    private IEnumerator EmojiAnimInPanel()
    {
        RectTransform imageTrans = mainImage.GetComponent<RectTransform>();
        LeanTween.color(imageTrans, new Color(1, 1, 1, 0), 0.2f);

        imageTrans = head.GetComponent<RectTransform>();
        LeanTween.color(imageTrans, new Color(1, 1, 1, 0), 0.2f);

        imageTrans = contentText.GetComponent<RectTransform>();
        LeanTween.textColor(imageTrans, new Color(1, 1, 1, 0), 0.2f);
        LeanTween.color(dialogBG, new Color(1, 1, 1, 0), 0.2f);
        LeanTween.scale(dialogBG.gameObject, Vector3.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }



    /// <summary>
    /// Stops the automatic timeline and shrinks from the current scale for a time proportional to
    /// it. For example, at scale 0.5 it takes 0.1 s, and at full scale 0.2 s.
    /// </summary>
    public IEnumerator CloseEmojiAnim()
    {
        if (showEmojiAnim != null)
        {
            StopCoroutine(showEmojiAnim);
        }
        LeanTween.cancel(gameObject);

        float time = transform.localScale.x / 1 * 0.2f;
        LeanTween.scale(gameObject, Vector3.zero, time);

        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
    /// <summary>
    /// Destroys immediately with no animation, bypassing both close paths.
    /// </summary>
    public void DeleteEmoji()
    {
        Destroy(gameObject);
    }

}
