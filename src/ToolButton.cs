/*
 * Preloads and plays the tool-select sound. Each frame while the blob is within 6 units of this
 * button and a BlobDrag exists, it sets DontExpandArea, which nothing here sets back.
 */
using UnityEngine;

public class ToolButton : MultiBehaviour<ToolButton>
{
	public string SceneName = "";
	
	
	private Transform trans;
	private BlobController bc;
	private Transform bct;
	
	private void Awake () {
		AudioManager.PreLoad("selectTool");
	}
	
	// Use this for initialization
	void Start ()
	{
		trans = transform;
		
		bct = SingleBehaviour<BlobController>.Instance.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ((Vec2.New(bct.position) - Vec2.New(trans.position)).magnitude < 6f
		   && SingleBehaviour<BlobDrag>.Instance != null) {
			SingleBehaviour<BlobDrag>.Instance.DontExpandArea = true;
		}
	}

	public void Select() {
		AudioManager.Play("selectTool", false);
	}
}
