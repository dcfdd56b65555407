// Stand-in for the game engine's UI (UnityEngine.UI and UnityEngine.EventSystems): texts, images and the
// drag events, with only the members that the game calls. Nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
		public Font font;
		public FontStyle fontStyle;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;

		/// <summary>
		/// Sets the colour at once (no fading is drawn).
		/// </summary>
		public void CrossFadeColor (Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) {
			color = targetColor;
		}
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {
	}

	public interface IBeginDragHandler : IEventSystemHandler {
		void OnBeginDrag (PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler {
		void OnDrag (PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler {
		void OnEndDrag (PointerEventData eventData);
	}

	public class PointerEventData {
		public Vector2 position;
	}
}
