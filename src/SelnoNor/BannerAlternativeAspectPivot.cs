/*
 * A component with no members of its own beyond MonoBehaviour.
 */
using UnityEngine;

namespace SelnoNor
{
	public class BannerAlternativeAspectPivot : MonoBehaviour {
		
	}
}
