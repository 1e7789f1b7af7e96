/*
 * Covers still-locked map areas with a gray background. Gray scale is applied in Start and again
 * at the end of that frame. generateMesh takes the first locked border in list order and builds
 * one quad for each pair of consecutive points on its LineRenderer, spanning x 0 to the line. With
 * no locked border, the gray objects are switched off instead. The generated mesh belongs to this
 * view and is destroyed with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrayAreasBgView : MonoBehaviour
{
    [SerializeField]
    private GrayScaleObjects m_grayScaleObjects;

    [SerializeField]
    private List<BorderUnlockModel> m_borders;

    [SerializeField]
    private MeshFilter m_meshFilter;

    IEnumerator GrayScaleStart()
    {
        yield return new WaitForEndOfFrame();
        this.m_grayScaleObjects.setupGrayScale();
    }

    void Start()
    {
        this.m_grayScaleObjects.setupGrayScale();
        StartCoroutine(GrayScaleStart());

        generateMesh();
    }

    void OnDestroy()
    {
        if (m_meshFilter.sharedMesh != null)
        {
            Destroy(m_meshFilter.sharedMesh);
        }
    }


    /// <summary>
    /// Returns the first border in m_borders that is still locked, or null when every border is
    /// unlocked.
    /// </summary>
    BorderUnlockModel findLastOpenBorder()
    {
        foreach (BorderUnlockModel bm in m_borders)
        {
            if (!bm.isUnlocked())
            {
                return bm;
            }
        }
        return null;
    }

	void generateMesh ()
	{
		Mesh mesh = new Mesh ();
		float zOffset = 0.7f;

		// Each quad uses two triangles over its four vertices, (0,3,1) and (2,3,0), and adding k*4
		// moves them to quad k; a line of 3 points gives 2 quads, 12 indices and 8 vertices.
		int[] meshStrip = {0, 3, 1, 2, 3, 0};

		BorderUnlockModel m = findLastOpenBorder ();
        if(m == null)
        {
            m_grayScaleObjects.gameObject.SetActive(false);
            return;
        }
		LineRenderer lr = m.GetComponent<LineRenderer> ();
		Vector3[] positions = new Vector3[lr.positionCount];
		lr.GetPositions(positions);

		// Adding this offset places the line's points relative to this object; rotation and scale
		// are not applied.
		Vector3 posDiff = lr.transform.position - this.transform.position;

		int points_count = lr.positionCount - 1;

		int[] resultTriangles = new int[meshStrip.Length * points_count];
		Vector3[] resultVertices = new Vector3[4 * points_count];

		for (int i = 0; i < resultTriangles.Length; i++) {
			int k = i / meshStrip.Length; //which object
			resultTriangles[i] = meshStrip[i % meshStrip.Length] + k*4;
		}

		for (int i = 0; i < points_count; i++) {
			float x1 = positions[i].x;
			float x2 = positions[i+1].x;
			resultVertices [i * 4] = new Vector3 (0, posDiff.y + positions[i].y, -zOffset);
			resultVertices [i * 4 + 1] = new Vector3 (x1 + posDiff.x, posDiff.y + positions[i].y, -zOffset);
			// The top edge sits the absolute rise above positions[i].y, so points at y 2 and y 5
			// give a quad from 2 to 5.
			resultVertices [i * 4 + 2] = new Vector3 (0, posDiff.y + positions[i].y + Mathf.Abs(positions[i].y - positions [i + 1].y), -zOffset);
			resultVertices [i * 4 + 3] = new Vector3 (x2 + posDiff.x, posDiff.y + positions[i].y + Mathf.Abs(positions[i].y - positions [i + 1].y), -zOffset);
		}

		mesh.vertices = resultVertices;
		mesh.triangles = resultTriangles;
		mesh.MarkDynamic ();
		mesh.hideFlags = HideFlags.DontSave;
        // Hand-set bounds mean culling uses this fixed box rather than the generated vertices.
        Bounds b = new Bounds();
        b.SetMinMax(new Vector3(0f,0f,0f), new Vector3(100f, 100f, 0f));
        mesh.bounds = b;

		m_meshFilter.sharedMesh = mesh;
	}

}
