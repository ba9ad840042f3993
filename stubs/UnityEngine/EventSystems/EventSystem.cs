// Stand-in for Unity's EventSystem: the current one, and the selected GameObject (select/deselect events sent).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's EventSystem, this one has no input modules and no Update, so it never reads
    /// input or sends pointer or navigation events itself; only select and deselect events go out
    /// from here.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systemes = new List<EventSystem>();

        public static EventSystem current
        {
            get { systemes.RemoveAll(s => s == null); return systemes.Count > 0 ? systemes[0] : null; }
            set { systemes.Remove(value); if (value != null) systemes.Insert(0, value); }
        }

        [SerializeField] GameObject m_FirstSelected;
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 5;
        GameObject m_CurrentSelected;
        bool m_SelectionGuard;

        public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }

        void OnEnable() { systemes.Add(this); }
        void OnDisable() { systemes.Remove(this); }

        void Start()
        {
            if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        // Pas de raycast d'interface : le pointeur n'est au-dessus d'aucun objet.
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
