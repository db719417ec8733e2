using UnityEngine;

public abstract partial class UIControl
{
	/// <summary>
	/// The world-space corners over the mesh's vertices: top-left takes the least x and the
	/// greatest y, bottom-right the greatest x and the least y.
	/// </summary>
	protected void GetMeshExtents(MeshFilter p_meshFilter, out Vector3 p_topLeft, out Vector3 p_bottomRight)
	{
		p_topLeft = new Vector3(float.MaxValue, float.MinValue, 0);
		p_bottomRight = new Vector3(float.MinValue, float.MaxValue, 0);

		foreach (Vector3 vertex in p_meshFilter.sharedMesh.vertices)
		{
			Vector3 worldVertex = p_meshFilter.transform.TransformPoint(vertex);

			if (worldVertex.x < p_topLeft.x)
				p_topLeft.x = worldVertex.x;
			if (worldVertex.y > p_topLeft.y)
				p_topLeft.y = worldVertex.y;
			if (worldVertex.x > p_bottomRight.x)
				p_bottomRight.x = worldVertex.x;
			if (worldVertex.y < p_bottomRight.y)
				p_bottomRight.y = worldVertex.y;

			p_topLeft.z = worldVertex.z;
			p_bottomRight.z = worldVertex.z;
		}
	}
}
