/*
 * One pooled splat. Setup picks a random mesh, scale, lifetime and peak alpha. While CoolDown is
 * set, Update burns down its life and fades it with ExpoEaseOut of the remaining-life fraction,
 * and it deactivates itself once life drops below zero. SpinnerController watches for that
 * deactivation to return the splat to its pool.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SpinnerSplat : MonoBehaviour 
{
	public Mesh[] SplatMeshes;
	public Color Color = Color.white;
	public bool Wet = true;
	
	private float life;
	private Material mat;
	private float s;
	private float orgS;
	public bool CoolDown;
	
	private bool started;
	
	void Start () 
	{
		// Setup can run before Unity calls Start, so this flag keeps the material from being
		// fetched twice.
		if(started)
			return;
		
		mat = renderer.material;
		
		started = true;
	}
	
	public void Setup()
	{
		if(!started)
			Start();
			
		GetComponent<MeshFilter>().mesh = SplatMeshes[Random.Range(0, SplatMeshes.Length)];
		
		// orgS lies between 1.3 and 2.8. The shader gets the full size once, then s drops to 60%
		// so that Update grows it back by 20% of the gap each frame.
		orgS = s = Random.RandomRange(0.5f, 2f)+0.8f;
		mat.color = Color;
		mat.SetVector("_Scale", new Vector4(s, 2, s, 1));
		s = orgS*0.6f;
		
		OrgLifeTime = life = Random.RandomRange(0.8f, 3f);
		
		orgAlpha = Random.RandomRange(0.4f, 0.8f);
		
		CoolDown = false;
	}
	
	float OrgLifeTime;
	float orgAlpha;
	void Update () 
	{
		if(CoolDown)
			life -= Time.deltaTime;
		
		float p = Ease.ExpoEaseOut(life/OrgLifeTime, 0, 1, 1);
		Color.a = p*orgAlpha;
		mat.color = Color;
		
		s += (orgS - s)*0.2f;
		
		if(Wet)
			s = orgS*(0.5f + p*0.5f);
		
		mat.SetVector("_Scale", new Vector4(s, 2, s, 1));
		
		if(life < 0)
		{
			gameObject.SetActive(false);
			
			CoolDown = false;
		}
	}
}
