// Stand-in for UnityEngine.SceneManagement.Scene: a loaded scene, known by its name; its root objects are
// those not kept with DontDestroyOnLoad.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = EngineWorld.SceneRoots();
            roots.RemoveAll(r => r.m_KeepOnLoad);
            return roots.ToArray();
        }
    }
}
