/*
 * Keeps a decoration pinned to the blob's outline and turned to match it. PreparePath must run
 * before UpdateOnPath. It finds the two outline points nearest the current local position and
 * stores blend weights, which UpdateOnPath uses to rebuild the position on each new outline.
 * UpdateRotation sets the angle from the stored rotation, the parent rotation and, optionally,
 * velocity and damped sway. The tint and blend methods recompute the material colour.
 */
using UnityEngine;

public class BlobOutgrowth : MonoBehaviour
{
	[HideInInspector]
	public BlobOutgrowthInstance Instance;
	public float RotationRate = 1f;
	protected Transform trans;

	public float MeshRotation;

	private Material mat;
	
	private bool Started = false;

	private float p1, p2, p3;
	private int i1, i2;

	public bool FollowRotation = false;
	public bool Sway = false;

	public bool VelocityRotation = false;
	public float Damping = 10;
	private float orgRot = 0;

	public float VelocityLimit = 0.5f;
	public bool VelocitySoftLimit = false;

	private BlobDescription currentBD;
	private float swayForce = 0;
	private float rot;
	Vector3 lastPos;
	bool hard = false;

	Color baseColor, tintColor, blendColor;

	[HideInInspector]
	public float Scale = 0;
	[HideInInspector]
	public float LocalScale = 0;


	void Start()
	{
		// ApplyBlobDescription may call Start early, so this flag keeps Unity's later call from
		// resetting Scale and LocalScale.
		if(Started)
			return;

		trans = transform;
		mat = renderer.material;
		Started = true;
		swayForce = 0; 
		Scale = 1;
		LocalScale = 1;
	}

	public virtual void UpdateOnPath(ref Vector2[] shapePath)
	{

		Vector3 localPos = trans.localPosition;

		// The two weights sum to less than 1, which pulls the point toward the root.
		Vector2 p = shapePath[i1]*p1 + shapePath[i2]*p2;
		localPos.x = p.x;
		localPos.y = p.y;

		trans.localPosition = localPos * Scale;

	}

	public void UpdateRotation(){
		// Velocity is the world-space move since the last call, so its magnitude is per frame and
		// depends on the frame rate.
		Vector2 velocity = trans.position - lastPos;
		lastPos = trans.position;

		if(hard)
		{
			// Mesh-shaped blobs snap to the stored position instead of following the path.
			trans.localPosition = Instance.position * Scale; 
		}

		float velocityRot =0;
		float magnitudeProgressVel =0;
		if(VelocityRotation){
			velocityRot = Vec2.Angle(Vec2.Swap(velocity.normalized)*-1) * Mathf.Rad2Deg + MeshRotation;
			magnitudeProgressVel = Mathf.Clamp01( velocity.magnitude);
		}
		
		Vector3 euler = trans.eulerAngles;
		
		float pRot = 0;

		// This reads the grandparent, so the object needs a parent.
		if(trans.parent.parent!=null && FollowRotation)
			pRot = trans.parent.parent.eulerAngles.z;
		float outRot = Instance.rotation - (pRot + (hard && FollowRotation?trans.parent.localEulerAngles.z:0));

		
		float targetRotation = outRot;
		
		// Adds how far the outgrowth has swung around the root since PreparePath recorded orgRot,
		// scaled by RotationRate.
		if(!hard && FollowRotation)
		{
			float vecRot = Vec2.Angle(trans.localPosition) *  Mathf.Rad2Deg;
			float difDirection = Mathf.DeltaAngle(vecRot, orgRot);
			targetRotation += difDirection * RotationRate;
		}
		
		if(Sway && VelocityRotation)
		{
			if(VelocitySoftLimit)
			{
				rot = Mathf.LerpAngle(rot, Mathf.LerpAngle(targetRotation, velocityRot,magnitudeProgressVel), Damping * Time.deltaTime);
			}else{
			// Below VelocityLimit the path rotation wins; otherwise the velocity direction does.
			rot  = Mathf.LerpAngle(rot, magnitudeProgressVel<VelocityLimit? targetRotation:velocityRot, Damping * Time.deltaTime);
			}
		}
		else if(Sway)
		{
			rot  = Mathf.LerpAngle(rot, targetRotation, Damping * Time.deltaTime);
		}
		else
		{
			rot = targetRotation;
		}

		
		euler.z=rot;
		trans.eulerAngles = euler;

		
		trans.localScale = new Vector3(LocalScale,LocalScale,LocalScale);
		// A local z of exactly 0 is moved to 0.05.
		if(trans.localPosition.z == 0)
		{
			
			Vector3 lPos = trans.localPosition;
			lPos.z = 0.05f;
			trans.localPosition = lPos;
		}
	}

	public void ApplyBlobDescription(BlobDescription bd)
	{
		if(!Started)
			Start();

		baseColor = Instance.color;
		blendColor = baseColor;
		currentBD = bd;
		hard = bd.ShapeType == BlobShapeType.MESH;

		UpdateColor();
	}

	void UpdateColor()
	{
		// The tint is added on top, scaled by its alpha: a tint of (1,0,0,0.5) adds 0.5 red. The
		// result is then made opaque.
		Color c = blendColor + tintColor * tintColor.a;
		c.a = 1;
		mat.SetColor("_Color", c);
	}

	/// <summary>
	/// Finds the two path points nearest the current local position.
	/// </summary>
	public void PreparePath(ref Vector2[] shapePath)
	{
		Vector2 localPosToRoot = trans.localPosition;

		float first = 9999, second = 9999;
		int firstP=0, secondP = 0;

		for(int i = 0;i<shapePath.Length;i++)
		{

			float dist = (localPosToRoot - shapePath[i]).magnitude;
			if(dist < first)
			{
				// The nearest so far becomes the second nearest.
				second = first;
				secondP = firstP;
				first = dist;
				firstP = i;
			} 
			else if(dist < second)
			{
				second = dist;
				secondP = i;
			}
		}


		float center = localPosToRoot.magnitude;



		// For example, first 1, second 2 and centre 3 give a sum of 6, p1 of 0.417 and p2 of
		// 0.333. p1 + p2 always equals 0.5 + center/(2*sum), here 0.75.
		float sum = (first + second + center);

		p1 = (1 - first/sum) * 0.5f;
		p2 = (1 - second/sum) * 0.5f;
		p3 = (1 - center/sum) * 0.5f;
		i1 = firstP;
		i2 = secondP;

		// The smoothed rotation is reset to the stored one, so Sway starts from it.
		rot = Instance.rotation;
		if(FollowRotation)
			orgRot = Vec2.Angle(localPosToRoot)*Mathf.Rad2Deg;

	}

	public void UpdateTint(Color tintColor)
	{
		this.tintColor = tintColor;
		UpdateColor();
	}

	internal void ResetBlend()
	{
		blendColor = baseColor;
		UpdateColor();
	}

	internal void UpdateBlend(Color color, float p)
	{
		blendColor = Color.Lerp(baseColor, color, p);
		UpdateColor();
	}
}
