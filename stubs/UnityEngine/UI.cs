// Stand-in for Unity's events and UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems):
// UnityEvent, Graphic, Text, Image, Button, InputField, ScrollRect, BaseInput, StandaloneInputModule.
// Nothing is drawn; texts and colours are kept for `show` and for the scripts that read them back.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Its listeners stand for the Inspector wiring (the scene builder adds them) and runtime ones.</summary>
	[Serializable]
	public class UnityEvent
	{
		[SerializeField] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}

}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}

	/// <summary>The input a UI module reads; scripts override mousePosition.</summary>
	public class BaseInput : UIBehaviour
	{
		public virtual Vector2 mousePosition => Input.mousePosition;
	}

	public class BaseInputModule : UIBehaviour
	{
		[NonSerialized] BaseInput over, own;
		public BaseInput inputOverride { get => over; set => over = value; }
		public BaseInput input => over != null ? over : own ?? (own = GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>());
	}
	public class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject { get; private set; }
		protected override void OnEnable() { current = this; }
		public void SetSelectedGameObject(GameObject g) => currentSelectedGameObject = g;
		/// <summary>The position the UI sees: the module's input, so a script's BaseInput override counts.</summary>
		public static Vector2 PointerPosition()
		{
			var m = Object.FindObjectOfType<BaseInputModule>();
			return m != null ? m.input.mousePosition : (Vector2)Input.mousePosition;
		}
	}

}

namespace UnityEngine.UI
{
	/// <summary>Any component whose text the host's `show` prints.</summary>
	public interface IShownText { string Shown { get; } }

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic, IShownText
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		string IShownText.Shown => text;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;
		public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>Typed characters go through onValidateInput ('\0' drops one); Return while focused sends '\n'.</summary>
	public class InputField : Selectable, IShownText
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public string text = "";
		public LineType lineType;
		public OnValidateInput onValidateInput;
		[NonSerialized] bool focused;
		public bool isFocused => focused && isActiveAndEnabled;
		public void ActivateInputField() => focused = true;
		string IShownText.Shown => text;

		/// <summary>The focused field takes the typed text; Return is a '\n'.</summary>
		public static void Type(string typed)
		{
			var f = Engine.All<InputField>().FirstOrDefault(i => i.isFocused);
			if (f == null) return;
			foreach (var ch in typed) f.Append(ch);
		}
		void Append(char ch)
		{
			if (onValidateInput != null) ch = onValidateInput(text, text.Length, ch);
			if (ch == '\0') return;
			if (ch == '\n' && lineType != LineType.MultiLineNewline) return;
			text += ch;
		}
		void Update() { if (isFocused && Input.GetKeyDown(KeyCode.Return)) Append('\n'); }
	}

	public class ScrollRect : UIBehaviour
	{
		public Vector2 normalizedPosition;
	}
}

namespace UnityEngine
{
	using UnityEngine.UI;

	public static partial class Engine
	{
		/// <summary>The EventSystem's part: clicks the active Button named name, or showing (on itself or beside it) a text that reads name.</summary>
		public static bool Click(string name)
		{
			var buttons = All<Button>().Where(b => b.isActiveAndEnabled && b.interactable).ToList();
			bool Reads(GameObject g) => g.GetComponentsInChildren<IShownText>().Any(t => t.Shown == name);
			var hit = buttons.FirstOrDefault(b => b.name == name) ?? buttons.FirstOrDefault(b => Reads(b.gameObject))
				?? buttons.Where(b => b.transform.parent != null && b.transform.parent.childCount <= 3 && Reads(b.transform.parent.gameObject))
					.OrderByDescending(b => b.gameObject.Path.Count(c => c == '/')).FirstOrDefault(); // the nearest to the text is on top
			if (hit == null) return false;
			hit.onClick.Invoke();
			return true;
		}

		/// <summary>Every active text: its object's path and the text.</summary>
		public static List<string> Show() => All<Component>().Where(c => c is IShownText && ((Behaviour)c).isActiveAndEnabled)
			.Select(c => $"{c.gameObject.Path}: {((IShownText)c).Shown}").ToList();
	}
}
