// Stand-in for the engine's EventSystem. Input is not routed by it here (hosts and tests call the
// handler interfaces themselves); it answers that no pointer is over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        /// <summary>The first enabled event system; scenes are not shipped, so a blank one stands in when none exists.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem system in FindObjectsOfType<EventSystem>())
                {
                    if (system.isActiveAndEnabled)
                    {
                        return system;
                    }
                }
                return new GameObject("EventSystem").AddComponent<EventSystem>();
            }
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
