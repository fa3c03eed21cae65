// Stands in for the WebView plug-in (a native web page laid over the game screen): no page is shown.
using UnityEngine;

public class WebView : MonoBehaviour
{
	public void Initialize(string url, Vector2 position, Vector2 size, bool transparent)
	{
	}

	public void SetVisibility(bool visibility)
	{
	}
}
