/*
 * Hands out toys from a box: releasing its button throws a random toy from Opening. Each thrown
 * toy takes its prefab out of the pool and costs one ammo, and RemoveToy gives both back with ammo
 * capped at MaxToyAmmo. Each frame Update marks toys near the opening to be destroyed when
 * dropped. At start, a magnetic blob, or a charged blob that is not gas, gets one magnetic toy at
 * a random placement, which also costs a prefab and an ammo.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(STColliderButton))]
public class ToyBox : SingleBehaviour<ToyBox>
{
	public int MaxToyAmmo = 3;
	public GameObject[] ToyPrefabs;
	/// <summary>
	/// Indices into ToyPrefabs; they match prefabList only because it still has ToyPrefabs' order
	/// when Start calls PlaceMagneticToy.
	/// </summary>
	public int[] MagneticToysAmongPrefabs;
	
	/// <summary>
	/// Radius around Opening inside which a toy counts as back in the box.
	/// </summary>
	private float DELETE_RANGE = 4f;
	
	private STColliderButton btn;
	private int ammo = 0;
	private List<GameObject> prefabList;
	
	private List<ToyDrag> activeToys;
	
	private BlobController bc;
	private Transform trans;

	private Animation anim;
	public Transform Opening;
	
	public Transform[] PlacementsForMagneticToys;
	
	// Use this for initialization
	void Start () {
		btn = GetComponent<STColliderButton>();
		btn.OnSTColliderButtonRelease += ShotRandomToy;
		
		ammo = MaxToyAmmo;
		
		trans = transform;
		anim = GetComponent<Animation>();
		
		prefabList = new List<GameObject>();
		activeToys = new List<ToyDrag>();
		
		foreach(GameObject g in ToyPrefabs) {
			prefabList.Add(g);
		}
		
		bc = SingleBehaviour<BlobController>.Instance;
		
		AudioManager.PreLoad("toyPick");
		
		bool magnetActive = bc.StatusData.EffectVoltage >= BlobStatusData.VoltageLimit && bc.MainDescription.ShapeType != BlobShapeType.GAS;
		
		if (bc.MainDescription.Magnetic || magnetActive) {
			PlaceMagneticToy();
		}
		
	}
	
	private void ShotRandomToy(STColliderButton button)
	{
		
		Vector3 toToy;
		
		foreach(ToyDrag toy in activeToys) {
			toToy = Vec2.New(toy.transform.position) - Vec2.New(Opening.position);
			
			// A toy being dragged near the opening is about to be taken back, so nothing is
			// thrown.
			if (toy.Draging && toToy.y > -4f && toToy.magnitude < DELETE_RANGE) {
				return;
			}
		}
		
		toToy = Vec2.New(bc.transform.position) - Vec2.New(Opening.position);
		if (SingleBehaviour<BlobDrag>.Instance != null && toToy.y > -4f && toToy.magnitude < DELETE_RANGE) {
			return;
		}
		
		if (anim.isPlaying && anim["toyBoxClicked"].normalizedTime < 0.99f) {
			return;
		}
		
		// The box animation plays even when no toy follows because ammo is gone or the blob has
		// exploded.
		anim.Rewind();
		anim.Play();
		
		if (ammo <= 0 || bc.StatusData.Exploded) {
			return;
		}
		
		
		// select prefab
		GameObject prefab = prefabList[Random.RandomRange(0, prefabList.Count)];
		prefabList.Remove(prefab);
		
		// instantiate
		GameObject go = Instantiate(prefab) as GameObject;
		
		Vector3 pos = Opening.position;
		
		go.transform.position = pos;
		
		
		B2DBody b2d = go.GetComponent<B2DBody>();
		if (!b2d.Started) {
			b2d.Start();
		}
		// Throws the toy up and to the left at (-10, 10) with a spin of 5.
		NativeBox2D.API.SetLinearVelocity(b2d.body, new Vector2(-0.5f, 0.5f) * 20f);
		NativeBox2D.API.SetAngularVelocity(b2d.body, 5f);
		
		// hold the prefab so that we can return it
		ToyDrag toyDrag = go.GetComponent<ToyDrag>();
		toyDrag.ToyPrefab = prefab;
		toyDrag.ToyBox = this;
		toyDrag.DestoyOnDrop = false;
		
		activeToys.Add(toyDrag);
		
		// ammo--
		ammo--;
		
		AudioManager.Play("toyPick", false);
	}
	
	private void PlaceMagneticToy() {
		
		// select prefab
		int r = Random.Range(0, MagneticToysAmongPrefabs.Length);
		GameObject prefab = prefabList[MagneticToysAmongPrefabs[r]];
		prefabList.Remove(prefab);
		
		// instantiate
		GameObject go = Instantiate(prefab) as GameObject;
		
		Vector3 pos = PlacementsForMagneticToys[Random.Range(0, PlacementsForMagneticToys.Length)].position;
		
		go.transform.position = pos;
		
		
		// hold the prefab so that we can return it
		ToyDrag toyDrag = go.GetComponent<ToyDrag>();
		toyDrag.ToyPrefab = prefab;
		toyDrag.ToyBox = this;
		toyDrag.DestoyOnDrop = false;
		
		activeToys.Add(toyDrag);
		
		// ammo--
		ammo--;
	}
	
	
	
	
	// Update is called once per frame
	void Update () {
		foreach(ToyDrag toyDrag in activeToys) {
			
			Vector3 toToy = Vec2.New(toyDrag.transform.position) - Vec2.New(Opening.position);
			
			
			
			if (toToy.y > -4f && toToy.magnitude < DELETE_RANGE) {
				toyDrag.DestoyOnDrop = true;
			} else {
				toyDrag.DestoyOnDrop = false;
			}
		}
	}
	
	public void RemoveToy(ToyDrag toyDrag)
	{
		activeToys.Remove(toyDrag);
		ammo++;
		
		// With MaxToyAmmo 3 and a magnetic toy placed, ammo starts at 2 and is back at 3 once that
		// toy returns.
		if (ammo >= MaxToyAmmo) {
			ammo = MaxToyAmmo;
		}
		prefabList.Add(toyDrag.ToyPrefab);
		AudioManager.Play("toyPick", false);
	}
}
