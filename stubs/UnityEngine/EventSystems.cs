// Stand-in for the Unity engine's UnityEngine.EventSystems: EventSystem and UIBehaviour.
using System;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    // The host sets what the pointer is over and which object is selected while it presses a UI button.
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        [NonSerialized] GameObject m_Selected;

        // Stand-in only: whether the pointer is over UI; IsPointerOverGameObject returns it.
        [NonSerialized] public bool pointerOverUI;

        // Never null: a default event system object is made when there is none.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    s_Current = go.AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_Selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_Selected = selected;
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverUI;
        }

        internal static void ResetCurrent()
        {
            s_Current = null;
        }
    }
}
