/*
 * A fading paint splat: enabling it picks a random mesh and size, and each frame it fades alpha
 * through Ease.ExpoEaseOut, eases its scale and turns itself off once its life runs out.
 */
using UnityEngine;
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BlobSplat : MonoBehaviour {

	public Mesh[] SplatMeshes;
	public float MaxLifeTime=2;
	public Color Color=Color.white;
	public bool Wet=true;
	float life;
	Material mat;
	float s;
	public float Size;
	float orgS;
	void Start()
	{
		mat=renderer.material;
		mat.color=Color;
	}
	void OnEnable()
	{
		GetComponent<MeshFilter>().mesh=SplatMeshes[Random.Range(0,SplatMeshes.Length)];
		// Size 0.2 gives a base scale of 1.16 to 1.36; the splat starts at 60 percent of it and
		// closes 20 percent of the gap each frame, unless Wet ties the scale to alpha.
		orgS=s=Random.RandomRange(1,1.2f)+0.8f*Size;
		s=orgS*0.6f;
		life=MaxLifeTime;
	}

	void Update()
	{
		life-=Time.deltaTime;
		float alpha=Ease.ExpoEaseOut(life/MaxLifeTime,0,1,1);
		Color.a=alpha*0.9f;
		mat.color=Color;
		s+=(orgS-s)*0.2f;
		if(Wet)
			s=orgS*(0.5f+alpha*0.5f);
		mat.SetVector("_Scale",new Vector4(s,2,s,1));
		if(life<0)
			gameObject.SetActive(false);
	}
}
