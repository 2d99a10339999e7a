using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// The hair colour table and how a colour is put on a character's hair. Index 0 is the hair's
/// own colour (no paint data); 1 to 21 are the salon colours.
/// </summary>
public class HairColorData
{
    private static HairColorData _this;
    public static HairColorData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new HairColorData();
            }
            return _this;
        }
    }

    /// <summary>
    /// Colour of each salon colour as hex (HairSalonData.GetChangeColorByIndex), read at index - 1
    /// to tint the spray particles.
    /// </summary>
    public readonly string[] ParticleColors = new string[21]
    {
        "FFFFFFFF", "222032FF", "FFC46CFF", "FDC718FF", "FF930BFF", "AE5600FF", "EE4F2BFF",
        "723224FF", "90583AFF", "C6474AFF", "C32715FF", "F03434FF", "F03486FF", "F74EF9FF",
        "9912E1FF", "672DE2FF", "2972EAFF", "26BEF0FF", "36EEC8FF", "45D746FF", "9FD745FF"
    };

    private Dictionary<int, HairPaintingData> m_PaintData = new Dictionary<int, HairPaintingData>();

    /// <summary>
    /// Null for 0 (no colour) and for indices outside the table.
    /// </summary>
    public HairPaintingData GetPaintData(int index)
    {
        if (index < 1 || index > ParticleColors.Length)
        {
            return null;
        }
        HairPaintingData data;
        if (!m_PaintData.TryGetValue(index, out data))
        {
            data = new HairPaintingData();
            data.index = index;
            data.texturePath = string.Format("hair/paint/hair_color_{0:D3}", index);
            data.color = HairSalonData.Instance.GetChangeColorByIndex(index);
            m_PaintData.Add(index, data);
        }
        return data;
    }

    /// <summary>
    /// Tints one hair mesh; without paint data the hair keeps its own colour (white tint).
    /// </summary>
    public void SetHairMaterial(Renderer renderer, HairPaintingData data)
    {
        if (renderer == null)
        {
            return;
        }
        renderer.material.SetColor("_Color", data != null ? data.color : Color.white);
    }

    /// <summary>
    /// Tints the role's hair (its "hair" dress items) with colour index.
    /// </summary>
    public void SetHairMaterial(TallenorRoleEntity role, int index)
    {
        SetMaterials(role, "hair", index, false);
    }

    /// <summary>
    /// Tints the hair that a hat ("headdress" item) brings along.
    /// </summary>
    public void SetHatHairMaterial(TallenorRoleEntity role, int index)
    {
        SetMaterials(role, "headdress", index, true);
    }

    private void SetMaterials(TallenorRoleEntity role, string category, int index, bool hairPartsOnly)
    {
        if (role == null)
        {
            return;
        }
        var data = GetPaintData(index);
        foreach (var item in role.Dress.GetDressItemsByCategory(category))
        {
            foreach (var renderer in item.ItemRenderers)
            {
                if (!hairPartsOnly || renderer.gameObject.name.Contains("hair"))
                {
                    SetHairMaterial(renderer, data);
                }
            }
        }
    }
}
