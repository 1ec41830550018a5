// Stand-in for UnityEngine.UI (Text, Image, Button), UnityEngine.Events (UnityEvent) and
// UnityEngine.EventSystems (EventSystem, PointerEventData). Nothing is drawn: the host reads the
// components to show the screen and clicks buttons through OnPointerClick.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(c => c());

        /// <summary>For Instantiate: listeners on a copied object call the copy.</summary>
        internal UnityEvent Remap(Func<object, object> map)
        {
            var e = new UnityEvent();
            foreach (var c in calls)
            {
                var target = map(c.Target);
                e.calls.Add(target == c.Target ? c : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, c.Method));
            }
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake() => current = this;

        /// <summary>Nothing is drawn, so no pointer is ever over a UI element.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A click does nothing while the button is hidden or not interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable) onClick.Invoke();
        }
    }
}
