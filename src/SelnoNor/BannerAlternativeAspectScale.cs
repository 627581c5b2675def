/*
 * Holds an on/off flag and a scale factor, defaulting to (1, 1, 1).
 */
using UnityEngine;

namespace SelnoNor
{
	public class BannerAlternativeAspectScale : MonoBehaviour {
		public bool applyExtraScale;
		public Vector3 customScaleFactor = new Vector3(1, 1, 1);
	}
}
