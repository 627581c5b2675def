/*
 * Drives the look of a gas-shaped blob: one particle system per shape edge that chases the outline
 * points, plus a chain of tail sprites that trail the root. ApplyNewGas must run first. It tears
 * down any earlier objects through Destroy, builds both sets from a BlobDescription and keeps that
 * description for the colour methods to lerp from. Update is fed the outline points each frame,
 * moves the particles and tails, and reports Width and Angle.
 */
using UnityEngine;

public class BlobGasController  {

	Transform trans;
	int particleCount = 0;
	ParticleSystem[] particleSystems;
	int tailCount = 0;
	GameObject[] tailObjets;
	public float Angle;
	float tailSpeed;
	public float Width;
	float ra = 0;
	Vector3 posOffset = new Vector3();
	BlobDescription currentBD;

	Color SnowColor = Color.white;
	Color StormColor = Color.grey;
	Color StormShadowColor = Color.white;
	Color baseColor;
	float scale = 0;

	public BlobGasController(Transform trans)
	{
		this.trans = trans;
		
		if(trans.parent != null)
		{
			posOffset = trans.parent.localPosition;
		}
	}

	public void ApplyNewGas(BlobDescription bd, bool coldBoot, bool stormBoot){

		Destroy ();
		tailSpeed = bd.GasTailSpeed;
		currentBD = bd;
		baseColor = bd.GasColor;

		particleCount = bd.Edges;
		particleSystems = new ParticleSystem[particleCount];
		for(int i = 0;i<particleCount;i++)
		{
			// The colour is written to the prefab before each clone is made, so the clone inherits
			// it; cold wins over storm when both flags are set.
			bd.GasParticleSystem.particleSystem.startColor = coldBoot?SnowColor:stormBoot?StormColor:bd.GasColor;
			ParticleSystem ps = particleSystems[i] = ((GameObject)GameObject.Instantiate(bd.GasParticleSystem,trans.position, Quaternion.identity)).particleSystem;
			ps.startLifetime = Random.Range(2f,5f);
			ps.transform.parent = trans;
			ps.transform.localPosition = Vector3.zero;
			ApplyMat(ps.renderer.material, bd);
		}

		tailCount = bd.GasTailCount;
		tailObjets = new GameObject[tailCount];
		float mScale = bd.GasTailMaxScale;
		float smScale = bd.GasTailMinScale;
		float dScale = mScale-smScale;
		// This is the step between tail scales. With max 2, min 1 and 4 tails, part is 0.25 and
		// the scales come out 2, 1.75, 1.5 and 1.25, so the last tail stays one step above the
		// minimum.
		float part = dScale / tailCount;
		
		for(int i = 0;i<tailCount;i++)
		{
			GameObject spr = tailObjets[i] = GameObject.Instantiate(bd.GasTail,trans.position, Quaternion.identity) as GameObject;
			
			if(trans.parent!=null)
			{
				spr.transform.parent = trans.parent;
				spr.transform.localPosition = Vector3.zero;
			}
			else
				spr.transform.position = trans.position;

			if(i!=0)
			{
				Color c = spr.renderer.material.color;
				// Tails fade with distance from the root: with 4 tails, tail 1 gets alpha 0.75 and
				// tail 3 gets 0.25, while tail 0 keeps its material alpha.
				c.a = (float)(tailCount-i) / (float)tailCount;
				spr.renderer.material.color = c;
			}

			float scale  = mScale - part * i;
			spr.renderer.material.SetVector("_Scale", new Vector4(scale,scale,scale,1));
			ApplyMat(spr.renderer.material, bd);
		}

	}

	void ApplyMat(Material ma, BlobDescription bd){
		ma.SetColor("_Color", baseColor); 
		ma.SetColor("_ShineColor", bd.GasShineColor); 
		ma.SetFloat("_ShineSize", bd.GasShineSize); 
		ma.SetColor("_ShadowColor", bd.GasShadowColor); 
		ma.SetFloat("_ShadowOffset", bd.GasShadowOffset); 
		ma.SetFloat("_ShadowSize", bd.GasShadowSize); 
	}

	/// <summary>
	/// points must have no more entries than there are particle systems, since each index addresses
	/// particleSystems directly.
	/// </summary>
	public void Update(ref Vector2[] points, Vector3 Velocity, Vector2 b2Center)
	{	
		float minX = 9999f;
		float maxX = -9999f;

		ra += 0.01f;
		
		for(int i = 0;i<points.Length;i++)
		{
			// Zero points, and a root still at its local origin, are skipped, which leaves that
			// particle where it was.
			if(points[i] == Vector2.zero || trans.localPosition == Vector3.zero)
				continue;
			Vector3 tPos = particleSystems[i].transform.localPosition;
			Vector3 relativePos = Vec3.New(points[i],0) - (posOffset + trans.localPosition);
			// Eases a tenth of the way toward the target, then multiplies by scale. Scale stays 0
			// until SetScale is called, so until then every particle sits at the root.
			particleSystems[i].transform.localPosition = (tPos + (relativePos - tPos) * 0.1f) * scale;
			particleSystems[i].renderer.material.SetVector("_Center", trans.position);

			// Even and odd particles spin in opposite directions. EulerAngles takes radians, so ra
			// grows by 0.01 radian per call.
			particleSystems[i].transform.rotation = i%2==0?Quaternion.EulerAngles(0,0, ra):Quaternion.EulerAngles(0,0, -ra);
			
			float size = particleSystems[i].startSize*0.4f;
			// Width is measured from each particle's position before this frame's move. If every
			// point is skipped, the sentinels survive and Width comes out at -19998.
			float x = tPos.x;
			minX = Mathf.Min(x-size ,minX);
			maxX = Mathf.Max(x+size ,maxX);
		}
		Width = maxX - minX;
		
		if(trans.position!=Vector3.zero){
			for(int i = 0;i<tailCount;i++)
			{
				//first tail follows the root
				Vector2 target = i == 0? Vec2.New(trans.position): Vec2.New(tailObjets[i-1].transform.position);
				
				
				Vector2 current = tailObjets[i].transform.position;
				
				// Each tail closes tailSpeed of its gap to the one ahead on every call, so the
				// chain lags further behind the root the longer it is.
				tailObjets[i].transform.position = current+(target-current)*tailSpeed;
				
				Vector3 euler = tailObjets[i].transform.localEulerAngles;
				tailObjets[i].transform.localEulerAngles = new Vector3(euler.x, euler.y, euler.z + ((i%2==0)? 1.5f: -1.5f));
				
				tailObjets[i].renderer.material.SetVector("_Center", trans.position);
			}
		}
		
		// With a blend factor of 1, LerpAngle returns the target, so Angle just takes the angle
		// that Vec2.Angle gives for the velocity.
		Angle = Mathf.LerpAngle(Angle, Vec2.Angle(Velocity), 1); 
	}

	/// <summary>
	/// With no gas built, both counts are 0 and only the empty arrays are set, so ApplyNewGas can
	/// call this on first use.
	/// </summary>
	public void Destroy(){
		if(particleCount!=0)
		{
			for(int i = 0;i<particleCount;i++){ 
				GameObject.Destroy(particleSystems[i].gameObject); 
							
			}
		}
		particleSystems = new ParticleSystem[0];
		particleCount = 0;
		
		if(tailCount!=0)
		{
			for(int i = 0;i<tailCount;i++){ 
				GameObject.Destroy(tailObjets[i].gameObject); 
							
			}
		}
		tailObjets = new GameObject[0];
		tailCount = 0;
	}

	public void SetSnowness(float snowP){
		if(currentBD == null)
			return;
		// The shadow lerps from GasShadowColor to GasShadowColor, so snow lightens the body and
		// shine but leaves the shadow unchanged.
		SetColor(SnowColor, currentBD.GasShadowColor, snowP);
	}

	internal void SetStormyness(float p)
	{
		if(currentBD == null)
			return;
		SetColor(StormColor, StormShadowColor, p);
	}

	/// <summary>
	/// Every lerp starts from the description colours, and from baseColor for the body. A p of 0
	/// restores them and a p of 1 gives the target colour.
	/// </summary>
	void SetColor(Color color,Color shadowColor, float p){
		for(int i = 0;i<particleCount;i++){ 
			ParticleSystem ps = particleSystems[i];
			Material ma = ps.renderer.material;
			ma.SetColor("_Color", Color.Lerp(baseColor,color,p)); 
			ma.SetColor("_ShineColor", Color.Lerp(currentBD.GasShineColor,color,p)); 
			ma.SetColor("_ShadowColor", Color.Lerp(currentBD.GasShadowColor,shadowColor,p)); 
		}
		for(int i = 0;i<tailCount;i++){ 
			Material ma = tailObjets[i].renderer.material;
			ma.SetColor("_Color", Color.Lerp(baseColor,color,p)); 
			ma.SetColor("_ShineColor", Color.Lerp(currentBD.GasShineColor,color,p)); 
			ma.SetColor("_ShadowColor", Color.Lerp(currentBD.GasShadowColor,shadowColor,p)); 
		}
	}

	/// <summary>
	/// currentBD is read without a null check, so ApplyNewGas must have run first. Only _Color is
	/// rewritten here, and a later SetColor call blends from this new baseColor.
	/// </summary>
	internal void BlendColor(Color color, float p)
	{
		baseColor = Color.Lerp(currentBD.GasColor, color, p);
		UpdateColor();
	}

	internal void ResetBlendColor()
	{
		baseColor = currentBD.GasColor;
		UpdateColor();
	}

	void UpdateColor()
	{
		for(int i = 0;i<particleCount;i++){ 
			ParticleSystem ps = particleSystems[i];
			Material ma = ps.renderer.material;
			ma.SetColor("_Color", baseColor); 
		}
		for(int i = 0;i<tailCount;i++){ 
			Material ma = tailObjets[i].renderer.material;
			ma.SetColor("_Color", baseColor); 
		}
	}

	internal void SetScale (float s){
		scale = s;
	}
}
