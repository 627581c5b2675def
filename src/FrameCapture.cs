/*
 * Renders the assigned camera once into a temporary render texture twice the requested size, then
 * copies a width-by-height block out as a new texture.
 */
using UnityEngine;

public class FrameCapture : MonoBehaviour
{
	public Camera Camera;
	int zoomScale = 2;
 
	// Use this for initialization
	void Start ()
	{
		if(Camera == null)
		{
			Debug.LogWarning("no camera on TB Frame Capture, no capturing will occur");
		}
	}
	
	public Texture2D DoCapture(int width, int height, float cameraDistance)
	{
		var currentRT = RenderTexture.active;
		var renderTexture = new RenderTexture(width*zoomScale, height*zoomScale, 24, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		Camera.targetTexture = renderTexture;
		Vector3 pos = Camera.transform.position;
		// The camera keeps this z after the call returns.
		pos.z = cameraDistance;
		Camera.transform.position = pos;
		
		RenderTexture.active = renderTexture;
		var imageOverview = new Texture2D(width, height, TextureFormat.ARGB32, false);
		Camera.Render();
		// Reads the centre of the doubled target. A width of 100 gives a 200-pixel target, read
		// from x 50 to 150.
		imageOverview.ReadPixels(new Rect(width/zoomScale, height/zoomScale, width, height), 0, 0);
		
		Camera.targetTexture = currentRT;
		RenderTexture.active = currentRT;
		DestroyImmediate(renderTexture);
		return imageOverview;
	}
}
