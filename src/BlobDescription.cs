using UnityEngine;
using System;

using System.Collections.Generic;

public class BlobDescription : ScriptableObject {
	#if UNITY_EDITOR
	[InspectorNote("Blob Description","")]
	public bool _0;
	public bool DirtyDescription = false;
	#endif

	#if UNITY_EDITOR
	[InspectorNote("Shape","")]
	public bool _1;
	#endif
	public BlobShapeType ShapeType=BlobShapeType.BLOB;

	public float Radius{
		get{
			if (ShapeType==BlobShapeType.MESH) {
				return Mathf.Max(ShapeMesh.bounds.size.x,ShapeMesh.bounds.size.y);
			}else{
				return Mathf.Max(Width,Height);
			}
		}
	}

	#if UNITY_EDITOR
	[InspectorNote("Mesh","")]
	public bool _mesh;
	#endif
	public Mesh ShapeMesh;
	public float MeshScale=1.0f;
	public int Edges=8;
	public float Width=1.0f;
	public float Height=1.0f;
	public int AtomicNumber=-1;
	public float SuperHeavyness=0;

	#if UNITY_EDITOR
	[InspectorNote("Gas","")]
	public bool _gas;
	#endif
	public GameObject GasParticleSystem;
	public GameObject GasTail;
	public Color GasColor = Color.green;
	public int GasTailCount;
	[Range(0,1)]
	public float GasTailSpeed = 0.35f;
	public float GasTailMaxScale = 5;
	public float GasTailMinScale = 0.4f;

	public Color GasShineColor = Color.white;
	public float GasShineSize = 1.5f;

	public Color GasShadowColor = Color.black;
	public float GasShadowOffset = 1.0f;
	public float GasShadowSize = 4;

	#if UNITY_EDITOR
	[InspectorNote("Blob","")]
	public bool _blob;
	#endif
	public float StickyLifeTime=0;
	public float StickyStrength=1.0f;
	[Range(0,1)]
	public float RotationFriction=0.0f;

	#if UNITY_EDITOR
	[InspectorNote("Detail","")]
	public bool _2;
	#endif
	public GameObject FacePrefab;
	public float FaceOffsetY = 0;
	public Color SmokeColor;
	[Range(0,1)]
	public float Center = 0.5f;
	public float TopScale = 1.0f;
	public float SideScale = 1.0f;
	public float BottomScale = 1.0f;
	[Range(0.2f,1.0f)]
	public float Core = 0.8f;
	public Color BlobColor = Color.magenta;
	public bool Floats = true;
	public bool Wet = false;
	public bool Magnetic = false;
	public float VoicePitch=1.0f;
	public GameObject[] AttachedObjects = new GameObject[0];
	public BlobVoice Voice = null;
	public bool NoNameSound = false;

	#if UNITY_EDITOR
	[InspectorNote("Physics Material","")]
	public bool _3;
	#endif
	public float Friction = 0.1f; 
	public float Restitution = 0;
	public float MaxDensity=0.2f;
	public float BlobStrength=1.5f;
	public float BlobDamping=1.0f;

	#if UNITY_EDITOR
	[InspectorNote("Render","")]
	public bool _4;
	#endif
	public Texture2D Texture;

	[HideInInspector]
	public List<BlobOutgrowthInstance> OutgrowthInstances = new List<BlobOutgrowthInstance>();
	[HideInInspector]
	public List<BlobEvo> evos = new List<BlobEvo>();

	public void CreatePath(out UnityEngine.Vector2[] path)  {
		path=new Vector2[Edges];
		if (ShapeType==BlobShapeType.BLOB) {
			float height = Height * 2 * Center - Height;

			Vector2[] points = new Vector2[4];
			points[0].x = 0;
			points[0].y = Height;
			
			points[1].x = Width;
			points[1].y = height;
			
			points[2].x = 0;
			points[2].y = -Height;
			
			points[3].x = -Width;
			points[3].y = height;			
			BezierCurves curve=new BezierCurves(ref points);
			curve.ScaleTangents(0,TopScale);
			curve.ScaleTangents(1,SideScale);
			curve.ScaleTangents(3,SideScale);
			curve.ScaleTangents(2,BottomScale);
			
			float relLength = curve.CalculateRelativeLength() / Edges;
			float relPos=0;
			for (int i = 0; i< Edges; i++){
				curve.EvaluateRelative(relPos, out path[i]);
				relPos += relLength;
			}
		}else{
			// mesh type: path from a circle scaled by width, height and top/bottom scale
			float step = ((float)Math.PI*2) / Edges;
			float pos=step*0.5f;
			for (int i=0;i<Edges;i++){
				float v=Mathf.Sin(pos);
				float h=Mathf.Cos(pos);
				if (h > 0) {
					path[i].x=v * Width * TopScale;
				} else {
					path[i].x=v * Width * BottomScale;
				}
				path[i].y=h * Height;
				pos+=step;
			}
		}
	}
}
