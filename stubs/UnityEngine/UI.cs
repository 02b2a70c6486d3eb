/*
 * Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): images, texts and
 * buttons whose onClick the player's click invokes. Nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
