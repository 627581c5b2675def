/*
 * On Start, points every child TitleEyeController at the banner controller's camera.
 */
using UnityEngine;

namespace SelnoNor
{
	public class BannerLogoPlants : MonoBehaviour
	{
		void Start()
		{
			var eyes = GetComponentsInChildren<GalleRex.TitleEyeController>();
			var cam = BannerController.Instance.camera;
			for (var i = 0; i < eyes.Length; i++) {
				eyes[i].targetCamera = cam;
			}
		}
	}
}
