/*
 * A role button whose image is either set by name from an index or loaded through a coroutine from
 * a PNG in the persistent data folder.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameShapingRoleButton : TallenorUINormalButton
{
    [SerializeField]
    private Image m_RoleButton;
    protected override void Start()
    {
        base.Start();
    }

    public void ChangeImage(int pIndex)
    {
        // Pads the index to three digits, so 7 becomes characterAvatarImage_007.
        string LoadPath = string.Format("characterAvatarImage_{0:D3}", pIndex);
        TallenorSprite.SetSprite(m_RoleButton, LoadPath,false);
        m_RoleButton.SetNativeSize();
    }
    private void SetAvatarImage()
    {
        if (m_RoleButton == null)
        {
            return;
        }
        string imagePath = string.Format("{0}/{1}", Application.persistentDataPath, "characterAvatarImage_gymgirl.png");
        StartCoroutine(ProcessDownloadImage(imagePath, m_RoleButton));
    }
    public System.Collections.IEnumerator ProcessDownloadImage(string pImagePath, Image pImage)
    {
        string tHeaderPath = Application.platform == RuntimePlatform.Android ? "file://" : "file://";
        pImagePath = tHeaderPath + pImagePath;
        Texture2D tTexture = null;
        using (WWW www = new WWW(pImagePath))
        {
            yield return www;
            // On a load error the message is logged and the texture stays null, so the image keeps
            // its current sprite. On success the whole texture becomes a center-pivoted sprite
            // sized to 95 by 95.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                tTexture = null;
            }
            else
            {
                tTexture = www.textureNonReadable;
            }
        }
        if (tTexture != null)
        {
            pImage.sprite = Sprite.Create(tTexture, new Rect(0, 0, tTexture.width, tTexture.height), Vector3.one * 0.5f);
            pImage.GetComponent<RectTransform>().SetSize(new Vector2(95, 95));
        }
    }
}
