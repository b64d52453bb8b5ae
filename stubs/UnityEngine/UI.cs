// A plain stand-in for the Unity engine's UI: only the members that src/ and the start use.
namespace UnityEngine.UI
{
	public class Text: MonoBehaviour
	{
		public string text;
	}

	public class InputField: MonoBehaviour
	{
		public string text;
	}

	public class Button: MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Scrollbar: MonoBehaviour
	{
		public float value;
	}

	public class Slider: MonoBehaviour
	{
		/// <summary>
		/// Unclamped here; Unity clamps to its range.
		/// </summary>
		public float value;
	}

	public class Toggle: MonoBehaviour
	{
		public bool isOn;
	}
}
