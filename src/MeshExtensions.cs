using UnityEngine;

public static class MeshExtensions
{
	/// <summary>
	/// Scales the mesh along each axis by the value specified in the scale argument.
	/// </summary>
	/// <param name="mesh">The mesh to scale.</param>
	/// <param name="scale">The vector scale to apply.</param>
	public static void Scale(this Mesh mesh, Vector3 scale)
	{
		// Works on a copy and writes it back, since the vertices getter returns an array.
		var vertices = mesh.vertices;
		for (int i = 0; i < vertices.Length; ++i)
		{
			vertices[i].Scale(scale);
		}
		mesh.vertices = vertices;
	}

	/// <summary>
	/// Copies vertices, uv, normals, colors and triangles only; other channels and submeshes are
	/// not copied.
	/// </summary>
	public static Mesh Clone(this Mesh mesh)
	{
		var clone = new Mesh();
		clone.vertices = mesh.vertices;
		clone.uv = mesh.uv;
		clone.normals = mesh.normals;
		clone.colors = mesh.colors;
		clone.triangles = mesh.triangles;
		// Bounds are recomputed from the copied vertices.
		clone.RecalculateBounds();
		return clone;
	}
}
