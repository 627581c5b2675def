/*
 * Builds a square image per GameObject name: Awake loads an existing PNG from the atlas folder,
 * AddTexture copies pixel blocks into it, and Save writes the PNG back only after at least one
 * AddTexture call.
 */
using UnityEngine;
using System.IO;

public class Atlas : MonoBehaviour
{
	public int Number;
	public int Size;
	Texture2D texture;
	bool dirty;
	
	public float CameraDistance = -14;
	public float AlphaMultiplier = 3;
	
	string directory = "Assets/Resources/Atlases/";
	
	void Awake()
	{
		texture = new Texture2D(Size,Size,TextureFormat.ARGB32,false);
		string path = directory+name+".png";
		if(File.Exists(path))
		{
			byte[] fileData = File.ReadAllBytes(path);
			texture.LoadImage(fileData);
		} 
	}
	
	public void AddTexture(int x, int y, int width, int height, Texture2D textureToAdd)
	{
		// The source must hold exactly width*height pixels for SetPixels. Alpha is scaled, so 0.2
		// becomes 0.6 with the default multiplier of 3.
		Color[] colors = textureToAdd.GetPixels();
		for(int i = 0; i < colors.Length; i++)
		{
			Color c = colors[i];
			c.a *= AlphaMultiplier;
			colors[i] = c;
		}
		texture.SetPixels(x,y,width,height, colors);
		dirty = true;
	}
	
	public void Save()
	{
		if(!dirty)
			return;
		if(!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}
		
		Debug.Log("Save "+directory+name);
		var bytes = texture.EncodeToPNG();
		File.WriteAllBytes(directory+name+".png", bytes);
	}
}
