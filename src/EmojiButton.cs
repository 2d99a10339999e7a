/*
 * A button for one Emoji. CreateButton loads the image or text prefab by the emoji's type, stores
 * the data and fills the image or label. A click passes the stored data to OnButtonClick, if that
 * is set.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class EmojiButton : TallenorUINormalButton
{
    public Action<Emoji> OnButtonClick;
    Emoji m_data;
    public int m_ButtonIndex;

    [SerializeField]
    private Image m_Image;

    [SerializeField]
    private Text m_Content;

    protected override void OnClick()
    {
        if (OnButtonClick != null)
        {
            OnButtonClick(m_data);
        }
    }

    public static EmojiButton CreateButton(Emoji data, Transform parent)
    {
        // Only the Emoji type uses the image prefab; Text and any other type load the text prefab.
        string path = data.type == EmojiType.Emoji ? "Emoji/emoji" : "Emoji/textemoji";

        var button = TallenorLoad.InstantiateOrCreate<EmojiButton>(path, parent, TallenorLoad.TransStayOption.Non);

        button.m_data = data;

        button.InitData();
        return button;
    }

    private void InitData()
    {
        // No data leaves the prefab's own image and text in place.
        if (m_data == null)
            return;

        if (m_data.type == EmojiType.Emoji)
        {
            TallenorSprite.SetSprite(m_Image, m_data.emojiContent);
        }
        else if (m_data.type == EmojiType.Text)
        {
            m_Content.text = m_data.emojiContent;
        }
    }
}
