/*
 * Keeps a sprite's world position and scale matched to its Position and Size fields every frame;
 * Initialize sets them with sorting order and material, then applies them immediately.
 */
using UnityEngine;

public class MaskSquare : MonoBehaviour
{
	public Vector2 Position;
	public Vector2 Size;

	public MaskSquare ()
	{
	}

	void Awake ()
	{
	
	}

	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		Display ();
	}

	void Display ()
	{
		transform.position = Position;
		// Size is divided by 0.16, so a width of 0.32 gives an x scale of 2.
		transform.localScale = new Vector2 (Size.x / 0.16f, Size.y / 0.16f);
	}

	public void Initialize (Vector2 position, Vector2 size, int sortingOrder)
	{
		Position = position;
		Size = size;
		renderer.sortingOrder = sortingOrder; 
		
		SpriteRenderer sr = GetComponent<SpriteRenderer> ();
		sr.material = new Material (Shader.Find (CommonController.MaterialName [2]));

		Display ();
	}
}
