/*
 * Converts a polygon outline given as Unity 2D points into a flat triangle index list. It hands
 * the points to Poly2Tri's Delaunay sweep, then maps each corner of the resulting triangles back
 * to its position in the input array.
 */
using UnityEngine;
using Poly2Tri.Triangulation.Delaunay.Sweep;
using Poly2Tri.Exceptions;
using Poly2Tri.Triangulation.Polygon;
using Poly2Tri.Triangulation;

public class FarseerTriangulator : ScriptableObject, IRageTriangulator
{
    public int[] Triangulate(Vector2[] verts)
    {
        // Use Poly2Tri to calculate triangle indices
        PolygonPoint[] points = new PolygonPoint[verts.Length];
        for (int i = 0; i < verts.Length; i++)
        {
            points[i] = new PolygonPoint(verts[i].x, verts[i].y);
        }

        // Create the polygon
        Poly2Tri.Triangulation.Polygon.Polygon polygon = new Poly2Tri.Triangulation.Polygon.Polygon(points);

        // Perform the actual triangulation
        DTSweepContext tcx = new DTSweepContext();
        tcx.PrepareTriangulation(polygon);
        DTSweep.Triangulate(tcx);

        // Each triangle takes three indices, so two triangles fill a six-entry buffer; because
        // points was built in input order, each index also addresses verts.
        int[] buff = new int[polygon.Triangles.Count * 3];
        int i2 = 0;
        foreach (var t in polygon.Triangles)
        {
            buff[i2++] = FindIndex(points, t.Points._0);
            buff[i2++] = FindIndex(points, t.Points._1);
            buff[i2++] = FindIndex(points, t.Points._2);
        }
        return buff;
    }


    /// <summary>
    /// Matches by reference first, then by exact X and Y equality, and returns -1 when no point
    /// matches.
    /// </summary>
    int FindIndex(PolygonPoint[] points, TriangulationPoint toFind)
    {
        for (int i = 0; i < points.Length; i++)
        {
            PolygonPoint p = points[i];

            if (p == toFind)
                return i;
            if (p.X != toFind.X)
                continue;

            if (p.Y != toFind.Y)
                continue;
            return i;
        }
        return -1;
    }
}
