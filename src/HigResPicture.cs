/*
 * Holds one full-size picture: Awake loads a PNG named after the GameObject, AddTexture replaces
 * the whole image, and Save writes it under a caller-given name, but only after an AddTexture
 * call.
 */
using UnityEngine;
using System.IO;

public class HigResPicture : MonoBehaviour
{
	public int Size;
	Texture2D texture;
	bool dirty;
	
	public float CameraDistance = -12;
	public float AlphaMultiplier = 3;
	
	string directory = "HighResBlobPictures/";
	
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
	
	public void AddTexture(Texture2D textureToAdd)
	{
		Color[] colors = textureToAdd.GetPixels();
		for(int i = 0; i < colors.Length; i++)
		{
			Color c = colors[i];
			c.a *= AlphaMultiplier;
			colors[i] = c;
		}
		// The source must be exactly Size by Size pixels. Its alpha is scaled in the same way as
		// in the atlas.
		texture.SetPixels(0,0,Size,Size, colors);
		dirty = true;
	}
	
	public void Save(string elementName)
	{
		if(!dirty)
			return;
		if(!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}
		
		
		Debug.Log("Save "+directory+elementName);
		var bytes = texture.EncodeToPNG();
		File.WriteAllBytes(directory+elementName+".png", bytes);
	}
}
