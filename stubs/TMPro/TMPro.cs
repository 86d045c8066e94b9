// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshPro and TextMeshProUGUI keep their text,
// colour and font size; textBounds is sized from the text length and font size. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : Object { }

	public class TMP_Text : MaskableGraphic, IShownText
	{
		public string text = "";
		public float fontSize = 36;
		public TMP_FontAsset font;
		public float alpha { get => color.a; set => color.a = value; }
		/// <summary>Each character is 0.6 of the font size wide and one font size high, centred on the object.</summary>
		public Bounds textBounds => new Bounds(Vector3.zero, new Vector3((text ?? "").Length * fontSize * 0.6f, (text ?? "").Length > 0 ? fontSize : 0, 0));
		public void SetText(string t) => text = t;
		string IShownText.Shown => text;
	}

	public class TextMeshPro : TMP_Text { }
	public class TextMeshProUGUI : TMP_Text { }
}
