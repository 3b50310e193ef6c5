/*
 * Reshapes a 16-vertex mesh into a rectangle of half-size width by height with a square hole of
 * half-size radius in the middle. The same vertices go to the MeshCollider so its shape matches
 * the mesh. Because of ExecuteInEditMode it runs every frame in the editor as well, so inspector
 * changes show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TutorialHole : MonoBehaviour
{
	public MeshFilter tutorialMesh;
	public float radius = .5f;
	public float width = 1.5f;
	public float height = 1.5f;

	private MeshCollider meshCollider;
	private Mesh theMesh;
	private Mesh theColliderMesh;
	private Vector3[] verts;

	void Start()
	{

		meshCollider = tutorialMesh.GetComponent<MeshCollider>();
		theMesh = tutorialMesh.sharedMesh;
		theColliderMesh  = meshCollider.sharedMesh;
		verts = theMesh.vertices;
	}


	/// <summary>
	/// Radius is made non-negative, and width and height are kept at least equal to it so the hole
	/// never extends past the outer edge.
	/// </summary>
	void fixSizes()
	{
		radius = Mathf.Abs(radius);
		width = Mathf.Max(width, radius);
		height = Mathf.Max(height, radius);
	}

	void setVerts()
	{
		// Each index must match the mesh's triangle layout: outer corners at ±width,±height, inner
		// corners at ±radius, the rest on the edges. The mesh needs at least 16 vertices.
		verts[2] = new Vector3(width, -height);
		verts[15] = new Vector3(-width, -height);
		verts[6] = new Vector3(width, height);
		verts[13] = new Vector3(-width, height);
		verts[7] = new Vector3(radius, height);
		verts[8] = new Vector3(-radius, radius);
		verts[3] = new Vector3(radius, -radius);
		verts[11] = new Vector3(-radius, -height);
		verts[0] = new Vector3(radius, -height);
		verts[10] = new Vector3(-radius, -radius);
		verts[5] = new Vector3(radius, radius);
		verts[9] = new Vector3(-radius, height);
		verts[1] = new Vector3(width, -radius);
		verts[4] = new Vector3(width, radius);
		verts[12] = new Vector3(-width, radius);
		verts[14] = new Vector3(-width, -radius);

		theMesh.vertices = verts;
		theMesh.RecalculateBounds();

		theColliderMesh.vertices = verts;
		theColliderMesh.RecalculateBounds();
		// Setting sharedMesh to null and then back makes the collider rebuild from the changed
		// vertices.
		meshCollider.sharedMesh = null;

		meshCollider.sharedMesh = theColliderMesh;
	}

	void Update()
	{
		// Calling Start here fetches the references and vertices again every frame, so setVerts
		// has them even if Start has not run.
		Start();
		fixSizes();
		setVerts();
	}
}
