/*
 * Draws a user's icon sprite with a frame object kept as a child. Initialize stores the user,
 * applies position, scale, sorting order and material to both objects, and queues the icon URL for
 * download. Update then asks IconLoader for the sprite on every unpaused frame until one comes
 * back, and redisplays each frame.
 */
using UnityEngine;

public class UserIcon : DisplayUnit{
	private InfoUser infoUser = null;
	private Sprite sprite = null;

	private GameObject userIconFrame = null;

	void Awake(){
		//child.
		userIconFrame = (GameObject)Instantiate(Resources.Load("Prefab/UserIconFramePrefab"));
		// Parenting makes the frame follow this icon's transform, and it goes away with this
		// object in Finish.
		userIconFrame.transform.parent = this.transform;
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(CommonController.SystemPause){return;}

		//Load IconData.
		if((sprite == null)){
			// Retried every frame while null because the queued download finishes later;
			// Initialize must run first, as infoUser is read here.
			sprite = IconLoader.GetSprite(infoUser.Get_IconUrl());

			if((sprite != null)){this.GetComponent<SpriteRenderer>().sprite = sprite;}
		}

		//Display.
		Display();
	}

	private void Display(){
		this.DisplayUnitDisplay();
	}

	public void Initialize(InfoUser infoUser, Vector2 position, Vector2 scale, int sortingOrder, int materialType){
		// Move data.
		this.infoUser = infoUser;

		// View data.
		this.Position = position;
		this.Scale = scale;
		this.renderer.sortingOrder = sortingOrder;
		this.GetComponent<SpriteRenderer>().material = new Material(Shader.Find(CommonController.MaterialName[materialType]));
		// One above the icon, so the frame draws over it.
		userIconFrame.renderer.sortingOrder = sortingOrder + 1;
		userIconFrame.GetComponent<SpriteRenderer>().material = new Material(Shader.Find(CommonController.MaterialName[materialType]));

		//Download Icon & Change Icon.
		if(infoUser.Get_IconUrl() != string.Empty){IconLoader.AddDownloadQueue(infoUser.Get_IconUrl());}

		this.Display();
	}

	public override void SetRendererEnabled(){
		this.renderer.enabled = Enabled;
		userIconFrame.renderer.enabled = Enabled;
	}
	
	public override void Finish(){
		Destroy(this.gameObject);
	}
}
