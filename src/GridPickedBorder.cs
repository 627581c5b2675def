/*
 * Shows the four corners of a tile's selection border, and each corner is drawn by either a soft
 * or a plain renderer. Awake hides all eight renderers. InitBorders then turns on exactly one
 * renderer per corner, based on which neighbouring tiles are evolved.
 */
using UnityEngine;

public class GridPickedBorder : SingleBehaviour<GridPickedBorder>
{
	#region private fields
	
	public Renderer PickedUL;
	public Renderer PickedUR;
	public Renderer PickedLL;
	public Renderer PickedLR;
	
	public Renderer SoftPickedUL;
	public Renderer SoftPickedUR;
	public Renderer SoftPickedLL;
	public Renderer SoftPickedLR;

	[HideInInspector]
	public Transform trans;
	#endregion

	#region private methods
	
	private void Awake()
	{	
		EnableAll(false);
	}
	
	void Start ()
	{
		trans = transform;
	}
	
	/// <summary>
	/// A corner is soft only when neither neighbour next to it is evolved. For example, evolvedU
	/// alone gives plain UL and UR corners and soft LL and LR corners.
	/// </summary>
	public void InitBorders(bool evolvedU, bool evolvedD, bool evolvedL, bool evolvedR)
	{
		EnableAll(false);
		
		if(!evolvedU && !evolvedL)
			SoftPickedUL.renderer.enabled = true;
		else
			PickedUL.renderer.enabled = true;
		
		if(!evolvedU && !evolvedR)
			SoftPickedUR.renderer.enabled = true;
		else
			PickedUR.renderer.enabled = true;
		
		if(!evolvedD && !evolvedL)
			SoftPickedLL.renderer.enabled = true;
		else
			PickedLL.renderer.enabled = true;
		
		if(!evolvedD && !evolvedR)
			SoftPickedLR.renderer.enabled = true;
		else
			PickedLR.renderer.enabled = true;
	}
	
	public void EnableAll(bool enable)
	{
		EnablePickedRenderers(enable);
	}

	public void EnablePickedRenderers(bool enable)
	{
		PickedUL.renderer.enabled = enable;
		PickedUR.renderer.enabled = enable;
		PickedLL.renderer.enabled = enable;
		PickedLR.renderer.enabled = enable;
		
		SoftPickedUL.renderer.enabled = enable;
		SoftPickedUR.renderer.enabled = enable;
		SoftPickedLL.renderer.enabled = enable;
		SoftPickedLR.renderer.enabled = enable;
	}
	
	#endregion
}
