/*
 * Makes this sprite follow the Parent paddle 1.5 units above it at a fixed z of 8, scaled by
 * PaddleSet.DemoScale times the paddle's Scale, hidden when inactive and frozen during pauses.
 */
using UnityEngine;

public class PaddleFilter : MonoBehaviour
{
	public Paddle Parent;
	
	private Vector3 position = new Vector3(0f, 0f, 8f);
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}
		renderer.enabled = Parent.Active;
		position.x = Parent.transform.position.x;
		position.y = Parent.transform.position.y + 1.5f;
		transform.position = position;
		transform.localScale = new Vector2(PaddleSet.DemoScale * Parent.Scale, 1f);
	}
}
