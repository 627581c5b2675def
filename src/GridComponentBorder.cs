/*
 * Toggles the corner pieces and evolvable marker that frame one cell. InitBorders chooses a hard
 * or soft evolved piece for each corner from which neighbouring sides are evolved. The Enable
 * methods then switch renderers, and picking moves the single shared picked border under this
 * cell.
 */
using UnityEngine;

public class GridComponentBorder : MonoBehaviour
{
	public Renderer EvolvedUL;
	public Renderer EvolvedUR;
	public Renderer EvolvedLL;
	public Renderer EvolvedLR;

	public Renderer SoftEvolvedUL;
	public Renderer SoftEvolvedUR;
	public Renderer SoftEvolvedLL;
	public Renderer SoftEvolvedLR;

	public Renderer Evolvable;

	bool evolvedU;
	bool evolvedD;
	bool evolvedL;
	bool evolvedR;
	Transform trans;

	void Awake () {
		EnableAll(false);
	}

	void Start () {
		trans = transform;
	}

	public void InitBorders (bool evolvedU, bool evolvedD, bool evolvedL, bool evolvedR)
	{
		this.evolvedU = evolvedU;
		this.evolvedD = evolvedD;
		this.evolvedL = evolvedL;
		this.evolvedR = evolvedR;

		// A corner goes soft only when both sides meeting there are unevolved, and the soft piece
		// replaces the field so the Enable methods toggle it. Example: U evolved and L not gives
		// the hard upper-left piece.
		if (!evolvedU && !evolvedL) {
			SoftEvolvedUL.gameObject.SetActive(true);
			EvolvedUL = SoftEvolvedUL;
		}else{
			EvolvedUL.gameObject.SetActive(true);
		}
		if (!evolvedU && !evolvedR) {
			SoftEvolvedUR.gameObject.SetActive(true);
			EvolvedUR = SoftEvolvedUR;
		}else{
			EvolvedUR.gameObject.SetActive(true);
		}
		if (!evolvedD && !evolvedL) {
			SoftEvolvedLL.gameObject.SetActive(true);
			EvolvedLL = SoftEvolvedLL;
		}else{
			EvolvedLL.gameObject.SetActive(true);
		}
		if (!evolvedD && !evolvedR) {
			SoftEvolvedLR.gameObject.SetActive(true);
			EvolvedLR = SoftEvolvedLR;
		}else{
			EvolvedLR.gameObject.SetActive(true);
		}
	}

	public void EnableAll (bool enable) {
		EnablePickedRenderers(enable);
		EnableEvolvedRenderers(enable);
		EnableEvolvableRenderers(enable);
	}
	public void EnablePickedRenderers (bool enable) {
		// Only true does anything: the shared border moves here and takes this cell's sides. It
		// leaves only when another cell is picked.
		if (enable) {
			GridPickedBorder border = SingleBehaviour<GridPickedBorder>.Instance;
			border.trans.parent = transform;
			border.trans.localPosition = new Vector3 (0, 0, -0.6f);
			border.InitBorders(evolvedU, evolvedD, evolvedL, evolvedR);
		}
	}

	public void EnableEvolvedRenderers (bool enable) {
		if (EvolvedUR == null) {
			return;
		}
		EvolvedUL.enabled = enable;
		EvolvedUR.enabled = enable;
		EvolvedLL.enabled = enable;
		EvolvedLR.enabled = enable;
	}

	public void EnableEvolvableRenderers (bool enable) {
		if (Evolvable == null) {
			return;
		}
		Evolvable.enabled = enable;
	}
}
