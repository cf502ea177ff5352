// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and for DOTween's namespace.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            internal List<UnityAction> calls = new List<UnityAction>();

            public void AddListener(UnityAction call) => calls.Add(call);

            public void Invoke()
            {
                foreach (UnityAction call in calls.ToArray()) call();
            }
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The copy keeps listeners added with AddListener; Unity's Instantiate copies only
        /// persistent listeners, not those added at run time.
        /// </summary>
        internal override void Cloned() => onClick = new ButtonClickedEvent { calls = new List<UnityAction>(onClick.calls) };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace DG.Tweening
{
    /// <summary>Only here so that the namespace exists; nothing in it is called.</summary>
    internal static class DOTween { }
}
