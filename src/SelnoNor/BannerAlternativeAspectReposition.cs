/*
 * Holds an on/off flag and a local position, defaulting to (1, 1, 1).
 */
using UnityEngine;

namespace SelnoNor
{
	public class BannerAlternativeAspectReposition : MonoBehaviour {
		public bool applyReposition;
		public Vector3 customLocalPosition = new Vector3(1, 1, 1);
	}
}
