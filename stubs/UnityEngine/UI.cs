// Stand-in for Unity's UI classes (UnityEngine.UI.dll): the values the scripts set and read.
// Not Unity's code; nothing is drawn. A Button's onClick is the host calling the script's public method.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public struct SpriteState { }

	public class Button : Behaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;
	}
}
