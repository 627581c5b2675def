/*
 * Builds the blob as a triangle fan around a centre vertex and writes it into two meshes that
 * NextFrameMesh alternates, so each frame hands out the mesh not used the frame before. Callers
 * fill Vertices through UpdateVertices, which samples a Bezier curve over the outline, or through
 * UpdateVerticesSimple, which copies the path as it is, and then call NextFrameMesh.
 */
using UnityEngine;

public class BlobMesh {

	public int VertexCount;
	bool aActive = false;

	Mesh meshA;
	Mesh meshB;

	public Vector3[] Vertices;
	Vector2[] uvs;
	Vector3[] normals;

	BezierCurves bc;



	public BlobMesh (int maxBones, int subDivisions)
	{
		// Slot 0 is the fan centre, and the outline starts at index 1.
		VertexCount = maxBones * subDivisions + 1;
	
		Vertices = new Vector3[VertexCount];
		Vertices[0] = Vector3.zero;
		
		uvs = new Vector2[VertexCount];
		uvs[0] = new Vector2(0.5f, 0.5f);
		
		normals = new Vector3[VertexCount];
		normals[0] = new Vector3(0, 0, -1.0F);
		
		int[] indices = createIndicesBuffer(VertexCount);

		setupMesh(meshA = new Mesh(), Vertices, uvs, indices);
		setupMesh(meshB = new Mesh(), Vertices, uvs, indices);

		bc = new BezierCurves(maxBones);

	}

	/// <summary>
	/// The vertex arrays keep the size set in the constructor, so bones must not exceed the
	/// original maxBones.
	/// </summary>
	public void UpdateBoneCount(int bones, int subDivisions){
		VertexCount = bones * subDivisions + 1;
		int[] indices = createIndicesBuffer(VertexCount);
		meshA.SetIndices(indices, MeshTopology.Triangles, 0);
		meshB.SetIndices(indices, MeshTopology.Triangles, 0);
		bc = new BezierCurves(bones);
	}

	/// <summary>
	/// For vc 5 the triangles are (0,1,2), (0,2,3), (0,3,4) and (0,4,1), the last one wrapping back
	/// to 1. The buffer has room for one triangle more than is filled, and that slot stays all
	/// zeros.
	/// </summary>
	int[] createIndicesBuffer(int vc)
	{
		int[] indices = new int[vc * 3];

		for (int i = 1; i < vc; i++)
		{
			int index = (i - 1) * 3;
			indices[index] = 0;
			indices[index + 1] = i;
			indices[index + 2] = (i == vc - 1) ? 1 : (i + 1);
		}

		return indices;
	}

	void setupMesh(Mesh mesh, Vector3[] vertices, Vector2[] uvs, int[] indices)
	{
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.normals = normals;
		mesh.SetIndices(indices, MeshTopology.Triangles, 0);
		mesh.MarkDynamic();
	}

	public void UpdateVerticesSimple(ref Vector2[] path)
	{
		// path must have at most VertexCount - 1 entries. The UVs map each point's direction onto
		// a disc centred at (0.5, 0.5).
		for (int i = 1; i < path.Length + 1; i++)
		{
			Vector2 v = path[i - 1];
			Vector3 vec = new Vector3(v.x, v.y,0);
			Vertices[i] = vec;
			
			vec.Normalize ();
			normals[i] = vec;
						
			uvs[i] = new Vector2(0.5f + vec.x*0.5f, 0.5f+ vec.y*0.5f);
		}
		
	}

	public void UpdateVertices(ref Vector2[] path)
	{
		bc.SwapPath(ref path);

		float limit = VertexCount-1;

		// This is the curve parameter step per vertex. A path of 8 points with 33 vertices gives
		// 0.25, so the samples run 0, 0.25 and so on up to 7.75.
		float part = path.Length / limit;

		float totalPath = 0;

		for (int i = 1; i < VertexCount; i++)
		{
			Vector2 v;
			bc.Evaluate(totalPath, out v);

			Vertices[i] = v;

			v.Normalize ();
			normals[i] = v;
			uvs[i] = new Vector2(0.5f + v.x * 0.5f, 0.5f+ v.y * 0.5f);

			totalPath += part;
		}
	}

	public Mesh NextFrameMesh()
	{
		aActive = !aActive;

		Mesh nextMesh = aActive ? meshA : meshB;

		nextMesh.vertices = Vertices;
		nextMesh.uv = uvs;
		nextMesh.normals = normals;

		nextMesh.RecalculateBounds();

		return nextMesh;
	}
}
