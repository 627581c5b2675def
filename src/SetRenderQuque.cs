/*
 * On Start, sets the renderer material's render queue to a chosen base plus Offset.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SetRenderQuque : MonoBehaviour
{
	[IntList(new string[]{"Default", "Background", "Geometry", "AlphaTest", "Transparent", "Overlay"}, 
	         new int[]{0, 1000, 2000, 2450, 3000, 4000})]
	public int RenderQueue;
	public int Offset;

	void Start ()
	{
		Renderer renderer = GetComponent<Renderer>();
		int val = RenderQueue;
		// Default snaps the material's current queue down to the nearest listed base; 2500 becomes
		// 2450, and anything below 1000 stays 0.
		if(val==0){
			int q = renderer.material.renderQueue;
			if(q>=4000) val = 4000;
			else if(q>=3000) val = 3000;
			else if(q>=2450) val = 2450;
			else if(q>=2000) val = 2000;
			else if(q>=1000) val = 1000;
		}
		renderer.material.renderQueue = val+Offset;
	}
}
