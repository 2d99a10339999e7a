// Stand-in for UnityEngine.MonoBehaviour: the base of scripts. The frame loop (EngineWorld) finds
// Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name (any access), and runs
// coroutines and InvokeRepeating calls owned by the script.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineWorld.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = EngineWorld.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name + ": no such method");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            return EngineWorld.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineWorld.StopCoroutines(this, routine, null, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineWorld.StopCoroutines(this, null, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            EngineWorld.StopCoroutines(this, null, null, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineWorld.StopCoroutines(this, null, null, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineWorld.AddInvoke(this, methodName, time, repeatRate);
        }
    }
}
