// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button) and UnityEngine.Events: plain values;
// a Button's onClick is invoked by the host when the player clicks it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI {

    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic {
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }
}
