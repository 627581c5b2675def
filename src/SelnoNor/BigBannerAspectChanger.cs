/*
 * Picks a resize factor for the BigBanner on the same object by comparing the screen aspect with
 * 3:4 and 9:16. When the screen is closer to 9:16, it also stretches the banner mask and collider
 * and adjusts marked children to fit.
 */
using UnityEngine;

namespace SelnoNor {
    public class BigBannerAspectChanger : MonoBehaviour {
		public Transform bannerMask;
		public BoxCollider bannerCollider;

		Vector2 defaultAspect = new Vector2(3f,4f);
		Vector2 alternativeAspect = new Vector2(9f,16f);

		public void Awake () {
			float realAspect = (float)Screen.width/(float)Screen.height;
			float firstAspect = defaultAspect.x/defaultAspect.y;
			float secondAspect = alternativeAspect.x/alternativeAspect.y;
			float distFirst = Mathf.Abs(realAspect - firstAspect);
			float distSecond = Mathf.Abs(realAspect - secondAspect);

			// The value is 0.8 unless the screen is within 0.01 of one of the two aspects.
			float resizeFactor = 0.8f;

			if (distFirst < 0.01f) {//aspecto por defeito
				resizeFactor = 1f;
			}
			else if (distSecond < 0.01f) {//aspecto alternativo
				resizeFactor = 0.9f;
			}
			// For example, 1080×1920 gives 0.5625, so distSecond is 0 and the factor is 0.9. The
			// screen is then nearer 9:16, so y = 0.75 / 0.5625 ≈ 1.333.
			if (distFirst > distSecond) {
				ChangeRatio(1, firstAspect/secondAspect);
			}
			GetComponent<BigBanner>().resizeFactor = resizeFactor;
		}

		void ChangeRatio(float x, float y) {
			BannerAlternativeAspectPivot[] alternativePivots = GetComponentsInChildren<BannerAlternativeAspectPivot>();

			// Pivot positions are saved in the mask's local space before scaling. TransformPoint
			// afterwards moves them with the stretched mask.
			Vector3[] localAlternativePivots = new Vector3[alternativePivots.Length];
			for (int i = 0; i < alternativePivots.Length; i++) {
				localAlternativePivots[i] = bannerMask.transform.InverseTransformPoint(alternativePivots[i].transform.position);
			}

			Vector3 scaleFix = new Vector3(x*1.042f,y*1.075f,1);

			bannerMask.transform.localScale = Vector3.Scale(bannerMask.transform.localScale, scaleFix);
			bannerCollider.size = Vector3.Scale(bannerCollider.size, scaleFix);

			for (int i = 0; i < alternativePivots.Length; i++) {
				Vector3 position = bannerMask.transform.TransformPoint(localAlternativePivots[i]);
				// Each pivot keeps its own world depth, so only X and Y follow the mask.
				position.z = alternativePivots[i].transform.position.z;
				alternativePivots[i].transform.position = position;
			}

			BannerAlternativeAspectReposition[] alternativeReposition = GetComponentsInChildren<BannerAlternativeAspectReposition>();

			for (int i = 0; i < alternativeReposition.Length; i++) {
				if (alternativeReposition[i].applyReposition) {
					Vector3 t = alternativeReposition[i].transform.localPosition;
					Vector3 c = alternativeReposition[i].customLocalPosition;
					// The custom local position replaces X and Y only, and the current depth is
					// kept.
					c.z = t.z;
					alternativeReposition[i].transform.localPosition = c;
				}
			}

			BannerAlternativeAspectScale[] alternativeScale = GetComponentsInChildren<BannerAlternativeAspectScale>();

			for (int i = 0; i < alternativeScale.Length; i++) {
				Vector3 s = alternativeScale[i].transform.localScale;
				if (alternativeScale[i].applyExtraScale) {
					s = Vector3.Scale(s, alternativeScale[i].customScaleFactor);
				}
				// Every scale child is multiplied by y, whether or not applyExtraScale added its
				// own factor first.
				alternativeScale[i].transform.localScale = s * y;
			}
		}
    }
}
