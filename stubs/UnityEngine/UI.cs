// Stand-in for Unity's UI components (UnityEngine.UI): Text, Image, Button, InputField.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite, overrideSprite;
		public Color color = Color.white;
		public float fillAmount = 1;
		/// <summary>
		/// Empty here; Unity sizes the image to its sprite.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}
