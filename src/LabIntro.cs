/*
 * Plays a lab introduction on the first start only, then hints at the tools. On later starts the
 * object deactivates itself. Otherwise it locks the camera, dragging, the blob and the listed
 * buttons. It pans left and then right, shaking three tool groups on each side with sound, then
 * gives control back, saves the first start and starts hinting. Hinting begins 16 seconds after
 * the player first drags the camera past x 5, and Update then shakes a random group on the side in
 * view every 4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabIntro : MonoBehaviour
{
	private BlobController bc;
	private Camera cam;
	
	private LabCamera labCam;
	private LabDrag labDrag;
	public STColliderButton[] DisableButtons;
	public GameObject[] DisableObjects;
	public GameObject[] ShakeObjects;
	/// <summary>
	/// Holds one BlobShake array per ShakeObjects entry, in the same order, so an index also picks
	/// its shakePitches entry; 0 to 2 are hinted on the left, 3 to 5 on the right.
	/// </summary>
	private List<BlobShake[]> shakeComponents;
	public float[] shakePitches;
	private bool hintTools = false;
	/// <summary>
	/// -1 means no tool is chosen; a choice lasts until the camera is back in the middle.
	/// </summary>
	private int toolToHint = -1;
	private float hintingTimer = 0f;
	
	void Start ()
	{
		if (!EvolutionTracker.Instance.IsFirstStart()) {
			gameObject.SetActive(false);
			return;
		}
		bc = SingleBehaviour<BlobController>.Instance;
		labCam = SingleBehaviour<LabCamera>.Instance;
		labDrag = SingleBehaviour<LabDrag>.Instance;
		cam = SingleBehaviour<LabCamera>.Instance.camera;
		shakeComponents = new List<BlobShake[]>();
		foreach (GameObject go in ShakeObjects) {
			shakeComponents.Add(go.GetComponentsInChildren<BlobShake>());
		}
		
		AudioManager.PreLoad("selectElement");
		
		StartCoroutine(IntroSeq());
		
	}
	
	IEnumerator IntroSeq() {
		yield return new WaitForEndOfFrame();
		
		labCam.enabled = false;
		labDrag.enabled = false;
		bc.Supend();
		
		foreach (STColliderButton btn in DisableButtons) {
			btn.enabled = false;
		}
		
		foreach (GameObject go in DisableObjects) {
			go.SetActive(false);
		}
		
		yield return new WaitForSeconds(1.8f);
		Vector3 camPos = cam.transform.position;
		// Each pan has an ease-in leg to a midpoint and an ease-out leg to the end, e.g. x to
		// x-5.5 then x-11.5, so the camera speeds up and then slows down.
		yield return MoveCam(new Vector2(camPos.x - 5.5f, camPos.y), 0.5f, Ease.CubicEaseIn);
		yield return MoveCam(new Vector2(camPos.x - 11.5f, camPos.y + 1f), 0.5f, Ease.CubicEaseOut);
		yield return new WaitForSeconds(0.6f);
		
		
		yield return ShakeThreeObjects(0);
		
		yield return new WaitForSeconds(0.6f);
		yield return MoveCam(new Vector2(camPos.x, camPos.y), 0.9f, Ease.CubicEaseIn);
		yield return MoveCam(new Vector2(camPos.x + 11.5f, camPos.y + 1f), 0.9f, Ease.CubicEaseOut);
		
		yield return new WaitForSeconds(0.3f);
		yield return ShakeThreeObjects(3);
		
		yield return new WaitForSeconds(0.6f);
		yield return MoveCam(new Vector2(camPos.x + 5.5f, camPos.y), 0.5f, Ease.CubicEaseIn);
		yield return MoveCam(new Vector2(camPos.x - 1f, camPos.y), 0.5f, Ease.CubicEaseOut);
		
		
		yield return new WaitForSeconds(1f);
		
		foreach (STColliderButton btn in DisableButtons) {
			btn.enabled = true;
		}
		
		labCam.enabled = true;
		// Disabling it cleared its Instance, so it is enabled again through the reference kept.
		labDrag.enabled = true;
		bc.Resume(bc.transform.position, true);
		labCam.SetTarget(bc.transform);
		
		EvolutionTracker.Instance.SaveFirstStart();
		
		StartCoroutine(InitToolHinting());
	}
	
	/// <summary>
	/// Starts the tween on its own coroutine and returns a wait of the same length, so the caller's
	/// yield lasts as long as the move.
	/// </summary>
	private YieldInstruction MoveCam(Vector2 target, float d, EaseDelegate ease) {
		StartCoroutine(MoveCamCR(target, d, ease));
		return new WaitForSeconds(d);
	}
	
	private IEnumerator MoveCamCR(Vector2 target, float d, EaseDelegate ease) {
		float t = 0f;
		
		Vector2 begin = cam.transform.position;
		Vector2 change = target - begin;
		
		// t grows only by frame time, so the loop ends on the first frame after t passes d; the
		// camera's z is left unchanged.
		while (t <= d) {
			yield return new WaitForEndOfFrame();
			
			t += Time.deltaTime;
			
			Vector3 v = cam.transform.position;
			v.x = ease(t,begin.x, change.x, d);
			v.y = ease(t,begin.y, change.y, d);
			
			cam.transform.position = v;
		}
	}
	
	private YieldInstruction ShakeThreeObjects(int startAtIndex) {
		// Without six groups and six pitches nothing shakes, but 1.3 seconds are still returned so
		// the intro keeps its timing.
		if (shakeComponents.Count >= 6 && shakePitches.Length >= 6) {
			StartCoroutine(ShakeThreeObjectsCR(startAtIndex));
		}
		return new WaitForSeconds(1.3f);
	}
	
	private IEnumerator ShakeThreeObjectsCR(int startAtIndex) {
		int index = 0;
		// Shakes groups startAtIndex to startAtIndex+2, 0.4 seconds apart, which fits inside the
		// 1.3 seconds that ShakeThreeObjects waits.
		while (index < 3) {
			foreach (BlobShake component in shakeComponents[index + startAtIndex]) {
				component.GenericShake();
			}
			AudioManager.Play("selectElement", shakePitches[index + startAtIndex], 1f);
			index ++;
			yield return new WaitForSeconds(0.4f);
		}
	}
	
	private IEnumerator InitToolHinting() {
		bool hasDraggedToTools = false;
		while(!hasDraggedToTools) {
			// Either side counts, past x 5 to the left or right.
			if (Mathf.Abs(labCam.transform.position.x) > 5f) {
				hasDraggedToTools = true;
			}
			yield return new WaitForEndOfFrame();
		}
			
		yield return new WaitForSeconds(16f);
		hintTools = true;
	}
	
	void Update () {
		if (hintTools) {
			// compute if cam is left or right side
			if (labCam.transform.position.x < -7f) {
				if (toolToHint < 0) {
					toolToHint = UnityEngine.Random.Range(0, 3);
				}
			} else if (labCam.transform.position.x > 7f) {
				if (toolToHint < 0) {
					// The int overload of Range excludes its max, so this picks 3, 4 or 5.
					toolToHint = UnityEngine.Random.Range(3, 6);
				}
			} else {
				toolToHint = -1;
			}
			 
			// every 4 secs hint a tool
			hintingTimer += Time.deltaTime;
			// The timer also runs while no tool is chosen, so the first hint after reaching a side
			// can come at once.
			if (toolToHint >= 0 && hintingTimer > 4f) {
				
				foreach (BlobShake shakeComponent in shakeComponents[toolToHint]) {
					shakeComponent.GenericShake();
				}
				
				AudioManager.Play("selectElement", shakePitches[toolToHint], 0.5f);
					
				hintingTimer = 0f;
			}
		}
	}
}
