/*
 * Maps a nail category and item index to resource paths, prefab names, save keys and grid layout
 * values, as extension methods on the category enum. It also wraps one item's category, texture
 * index and sort index in a small data class. Most paths pad the index to three digits, so 7
 * becomes 007. Shape models and colliders instead pick a letter from the texture index and pad the
 * finger index to two digits.
 */
using System;

    public static class NailCategoryExtensions
    {
        public static string GetCategorySpritePath(this NailCategory category, bool pSelect)
        {
            // The selected and unselected icons differ only by the _focus or _normal suffix.
            return string.Format("UI/nail_category/ico_{0}{1}", category.Get(), pSelect ? "_focus" : "_normal");
        }

        public static string GetItemSpritePath(this NailCategory category, int pIndex)
        {
            // The category string appears twice, as the folder and as the file prefix. For index
            // 12 the file name ends in _012.
            return string.Format("UI/nail_item/{0}/{0}_{1:D3}", category.Get(), pIndex);
        }

        public static string GetItemToolPath(this NailCategory category, int pIndex)
        {
            return string.Format("UI/nail_item/{0}/{0}_brush_{1:D3}", category.Get(), pIndex);
        }

        public static string GetTexturePath(this NailCategory category, int pIndex)
        {
            return string.Format("nail/{0}/{0}_{1:D3}", category.Get(), pIndex);
        }

        public static string GetName(this NailCategory pType)
        {
            // ToLower applies to the whole result, including the NailSalon prefix.
            return string.Format("NailSalon_{0}", pType.Get()).ToLower();
        }

        public static string GetItemButtonPrefabsName(this NailCategory category)
        {
            // Polish and sticker share one button prefab. Any category not listed gets the generic
            // item button.
            switch (category)
            {
                case NailCategory.Shape:
                    return "UI/button/NailShapeButton";
                case NailCategory.Polish:
                case NailCategory.Sticker: //贴纸
                    return "UI/button/NailPolishButton";
                case NailCategory.Pattern: //图案
                    return "UI/button/NailPatternButton";
                case NailCategory.Rhinestone: //水钻
                    return "UI/button/NailRhinestoneButton";
                case NailCategory.Bracelets:
                    return "UI/button/NailAccessoryButton";
                case NailCategory.Ring:
                    return "UI/button/NailringButton";
                default:
                    return "UI/button/NailItemButton";
            }
        }

        public static int GetCount(this NailCategory category)
        {
            // Item counts: shape has 6, pattern has 16 and every other category has 12.
            switch (category)
            {
                case NailCategory.Shape:
                    return 6;
                case NailCategory.Pattern:
                    return 16;
                default:
                    return 12;
            }
        }

        public static int[] GetSortArray(this NailCategory category)
        {
            switch (category)
            {
                // Polish items are listed in this order, which starts at 2 and holds 11 entries.
                // Null means other categories have no custom order.
                case NailCategory.Polish:
                    return new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
                default:
                    return null;
            }
        }

        public static int GetStartIndex(this NailCategory category)
        {
            // Pattern numbering begins at 2, while every other category begins at 1.
            switch (category)
            {
                case NailCategory.Pattern:
                    return 2;
                default:
                    return 1;
            }
        }

        public static string GetRVKey(this NailCategory category, int pIndex)
        {
            // The lowercase prefix, the category's Get string and the padded index are joined by
            // underscores, so index 5 ends the key in _005.
            return "nailsalon" + "_" + category.Get() + "_" + pIndex.ToString("D3");
        }

        public static GridInfo GetGridInfo(this NailCategory category)
        {
            // Every category starts with 25 padding at top and bottom. The cases below replace the
            // padding only where they set it.
            var info = new GridInfo();
            info.padding = new UnityEngine.RectOffset(0, 0, 25, 25);
            switch (category)
            {
                case NailCategory.Ring:
                    info.padding = new UnityEngine.RectOffset(0, 0, 32, 25);
                    info.cellSize = new UnityEngine.Vector2(150, 75);
                    info.spacing = new UnityEngine.Vector2(0, 40);
                    break;
                case NailCategory.Bracelets:
                    info.cellSize = new UnityEngine.Vector2(150, 90);
                    info.spacing = new UnityEngine.Vector2(0, 40);
                    break;
                case NailCategory.Polish:
                case NailCategory.Sticker:
                    info.padding = new UnityEngine.RectOffset(0, 0, 25, 25);
                    info.cellSize = new UnityEngine.Vector2(150, 150);
                    info.spacing = new UnityEngine.Vector2(0, 15);
                    break;
                case NailCategory.Pattern:
                case NailCategory.Rhinestone:
                    info.cellSize = new UnityEngine.Vector2(150, 150);
                    info.spacing = new UnityEngine.Vector2(0, 18);
                    break;
                case NailCategory.Shape:
                    // Shape is the only layout with left padding (35) and a narrow 79 by 148 cell.
                    info.padding = new UnityEngine.RectOffset(35, 0, 25, 25);
                    info.cellSize = new UnityEngine.Vector2(79, 148);
                    info.spacing = new UnityEngine.Vector2(0, 15);
                    break;
                default:
                    info.cellSize = new UnityEngine.Vector2(150, 150);
                    info.spacing = new UnityEngine.Vector2(0, 60);
                    break;
            }
            return info;
        }

        public static string GetModelPath(this NailCategory category, int finger_index, int texture_index)
        {
            switch (category)
            {
                case NailCategory.Shape:
                    // Texture index 1 maps to the letter a, 2 to b, and so on. With texture 3 and
                    // finger 4 the path is nail/shape/nail_c_04.
                    var Char = Chr(Asc("a") + (texture_index - 1));
                    return string.Format("nail/shape/nail_{0}_{1:D2}", Char, finger_index);
                case NailCategory.Ring:
                    return string.Format("nail/ring/models/ring_{0:D3}", texture_index);
                case NailCategory.Bracelets:
                    return string.Format("nail/bracelets/models/bracelets_{0:D3}", texture_index);
            }
            // Any category without a case here, such as polish, returns null.
            return null;
        }

        public static string GetColliderPath(this NailCategory category, int finger_index, int texture_index)
        {
            // The category is not used, so every collider path follows the shape letter scheme.
            // For example, texture 2 and finger 1 give nail/collide/nail_b_01.
            var Char = Chr(Asc("a") + (texture_index - 1));
            return string.Format("nail/collide/nail_{0}_{1:D2}", Char, finger_index);
        }

        public static int Asc(string character)
        {
            // Only one-character strings are accepted, and the result is that character's first
            // ASCII byte, so "a" gives 97.
            if (character.Length == 1)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                int intAsciiCode = (int)asciiEncoding.GetBytes(character)[0];
                return intAsciiCode;
            }
            else
            {
                throw new System.Exception("Character is not valid.");
            }
        }
        public static string Chr(int asciiCode)
        {
            // Codes outside 0 to 255 throw. A valid code is decoded as a one-byte ASCII string.
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new System.Exception("ASCII Code is not valid.");
            }
        }
    }

    /// <summary>
    /// Describes one selectable item: texture_index drives the icon and tool paths, while
    /// sort_index drives the key.
    /// </summary>
    public class NailItemData
    {
        public NailCategory category;
        public int texture_index;
        public int sort_index;

        public string key;

        public NailItemData(NailCategory _category, int _texture_index, int _sort_index)
        {
            category = _category;
            texture_index = _texture_index;
            sort_index = _sort_index;
            // Uses the enum name rather than Get, and "Nail Salon" with a space, so it differs
            // from GetRVKey. Polish with sort index 5 gives Nail Salon_Polish_005.
            key = string.Format("Nail Salon_{0}_{1:D3}", _category.ToString(), _sort_index);
        }

        public string GetIconPath()
        {
            return category.GetItemSpritePath(texture_index);
        }

        public string GetToolPath()
        {
            return category.GetItemToolPath(texture_index);
        }

        public string GetKey(int index)
        {
            // Same format as the constructor's key, but for any index.
            return string.Format("Nail Salon_{0}_{1:D3}", category.ToString(), index);
        }
    }
