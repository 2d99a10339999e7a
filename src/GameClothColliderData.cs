/*
 * Serializable records for cloth colliders: each entry gives a bone name, center, radius, height
 * and direction, and entries are grouped under a model name.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ClothColliderData
{
    public string boneName;
    public float centerX;
    public float centerY;
    public float centerZ;
    public float radius;
    public float height;
    public int direction;

    public ClothColliderData() { }
}

[Serializable]
public class PrefabCollidersData
{
    public string modelName;
    public List<ClothColliderData> colliderDataList;

    public PrefabCollidersData() { }
}
