/*
 * Remembers the chosen texture index for Eyebrow and Eyecolor only, with both starting at 0, and
 * answers whether a given item is the chosen one. One shared instance is created lazily through
 * Instance. Any other category is ignored by SetData and never matches in ContainsData.
 */
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    public class MakeupRoleData
    {
        private static MakeupRoleData _this;
        private Dictionary<TallenorMakeupCategory, int> m_SavaData;

        public MakeupRoleData()
        {
            this.m_SavaData = new Dictionary<TallenorMakeupCategory, int>();
            this.m_SavaData.Add(TallenorMakeupCategory.Eyebrow, 0);
            this.m_SavaData.Add(TallenorMakeupCategory.Eyecolor, 0);
        }

        /// <summary>
        /// True only for Eyebrow or Eyecolor when the stored index equals textureIndex. On fresh
        /// data, (Eyebrow, 0) is true and (Eyebrow, 3) is false.
        /// </summary>
        public bool ContainsData(TallenorMakeupCategory category, int textureIndex)
        {
            if ((category != TallenorMakeupCategory.Eyebrow) && (category != TallenorMakeupCategory.Eyecolor))
            {
                return false;
            }
            return (this.m_SavaData.ContainsKey(category) && (this.m_SavaData[category] == textureIndex));
        }

        public bool ContainsData(TallenorMakeupItemData data)
        {
            // Null data gives false instead of throwing.
            return ((data != null) && this.ContainsData(data.Category, data.m_Index));
        }

        public int GetTextureIndex(TallenorMakeupCategory category)
        {
            // Gives -1 for any category other than the two seeded in the constructor.
            if (!this.m_SavaData.ContainsKey(category))
            {
                return -1;
            }
            return this.m_SavaData[category];
        }

        public void SetData(TallenorMakeupCategory category, int textureIndex)
        {
            // Any other category lands in the empty first branch and changes nothing.
            if ((category != TallenorMakeupCategory.Eyebrow) && (category != TallenorMakeupCategory.Eyecolor))
            {
            }
            else if (this.m_SavaData.ContainsKey(category))
            {
                this.m_SavaData[category] = textureIndex;
            }
            else
            {
                this.m_SavaData.Add(category, textureIndex);
            }
        }

        public void SetData(TallenorMakeupItemData data)
        {
            // Unlike ContainsData, this overload has no null check, so data must be non-null.
            this.SetData(data.Category, data.m_Index);
        }

        public static MakeupRoleData Instance
        {
            get
            {
                // The instance is created on first access and returned on every later access.
                if (_this == null)
                {
                    _this = new MakeupRoleData();
                }
                return _this;
            }
        }
    }
}
