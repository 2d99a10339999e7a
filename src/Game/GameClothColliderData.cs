/*
 * The table is read once, in the constructor. Each model's colliders are kept as an array keyed by
 * model name, so every lookup is a single dictionary read with no parsing.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The capsule colliders each cloth model needs, read from Resources/ClothColliderData: a list
    /// of PrefabCollidersData. A cloth with no entry gets none.
    /// </summary>
    public class GameClothColliderData
    {
        private readonly Dictionary<string, ClothColliderData[]> m_Colliders = new Dictionary<string, ClothColliderData[]>();

        public GameClothColliderData()
        {
            // This load and parse run in the constructor, so a missing or malformed
            // Resources/ClothColliderData text asset fails when this object is built.
            JsonData prefabs = JsonMapper.ToObject(Resources.Load<TextAsset>("ClothColliderData").text);
            for (int i = 0; i < prefabs.Count; i++)
            {
                PrefabCollidersData prefab = new PrefabCollidersData();
                prefab.modelName = (string)prefabs[i]["modelName"];
                prefab.colliderDataList = new List<ClothColliderData>();
                JsonData colliders = prefabs[i]["colliderDataList"];
                for (int j = 0; j < colliders.Count; j++)
                {
                    JsonData row = colliders[j];
                    ClothColliderData collider = new ClothColliderData();
                    collider.boneName = (string)row["boneName"];
                    collider.centerX = GameGLDData.ToFloat(row["centerX"]);
                    collider.centerY = GameGLDData.ToFloat(row["centerY"]);
                    collider.centerZ = GameGLDData.ToFloat(row["centerZ"]);
                    collider.radius = GameGLDData.ToFloat(row["radius"]);
                    collider.height = GameGLDData.ToFloat(row["height"]);
                    collider.direction = (int)row["direction"];
                    prefab.colliderDataList.Add(collider);
                }
                // A model name listed twice keeps only its last entry, because the indexer
                // overwrites.
                m_Colliders[prefab.modelName] = prefab.colliderDataList.ToArray();
            }
        }

        public ClothColliderData[] GetClothColliders(string pClothName)
        {
            ClothColliderData[] colliders;
            // An unknown name gets a new empty array rather than null, so callers can loop over
            // the result without a null check.
            return m_Colliders.TryGetValue(pClothName, out colliders) ? colliders : new ClothColliderData[0];
        }
    }
}
