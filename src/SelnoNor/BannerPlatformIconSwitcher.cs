/*
 * Picks this platform's assets from the asset switcher and puts them on the target renderer once
 * at start. Material and mesh are each set only when present. Skinned renderers take the mesh
 * directly; any other renderer needs a MeshFilter.
 */
using UnityEngine;
using NorvoRa;

namespace SelnoNor {
	public class BannerPlatformIconSwitcher : MonoBehaviour {

		public BannerPlatformAssetSwitcher assetSwitcher;

		public Renderer targetRenderer;

		void Start() {
			BannerPlatformConfiguration conf = BannerController.Instance.GetPlatformConfiguration();
			BannerPlatformAssetSwitcher.PlatformAssetConfig assetConfig = assetSwitcher.GetAssetConfiguration(conf.platform, true);
			// With no asset entry for the platform, the renderer keeps its current material and
			// mesh.
			if (assetConfig == null) {
				return;
			}

			SkinnedMeshRenderer smr = targetRenderer as SkinnedMeshRenderer;
			if (smr != null) {
					if (assetConfig.material != null) {
					smr.sharedMaterial = assetConfig.material;
				}
				if (assetConfig.mesh != null) {
					smr.sharedMesh = assetConfig.mesh;
				}
			} else {
				if (assetConfig.material != null) {
					targetRenderer.sharedMaterial = assetConfig.material;
				}
				if (assetConfig.mesh != null) {
					// A plain Renderer holds no mesh, so it goes on the sibling MeshFilter.
					targetRenderer.GetComponent<MeshFilter>().sharedMesh = assetConfig.mesh;
				}
			}
		}

	}
}
