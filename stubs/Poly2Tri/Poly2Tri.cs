// Stand-in for Poly2Tri (polygon triangulation): a simple polygon is triangulated by ear clipping.
using System;
using System.Collections.Generic;

namespace Poly2Tri.Exceptions
{
}

namespace Poly2Tri.Triangulation
{
    /// <summary>
    /// Polygon points pass through DTSweepContext to DTSweep.Triangulate, which fills
    /// Polygon.Triangles by ear clipping. Poly2Tri's sweep, unlike this, builds a constrained
    /// Delaunay triangulation, so triangles here can be long and thin and need not meet the
    /// Delaunay condition.
    /// </summary>
    public class TriangulationPoint
    {
        public double X;
        public double Y;

        public TriangulationPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>Three values in fields _0, _1 and _2.</summary>
    public struct FixedArray3<T> where T : class
    {
        public T _0;
        public T _1;
        public T _2;
    }
}

namespace Poly2Tri.Triangulation.Delaunay
{
    /// <summary>A triangle of the result; its points are the polygon's own point objects, counter-clockwise.</summary>
    public class DelaunayTriangle
    {
        public FixedArray3<TriangulationPoint> Points;

        public DelaunayTriangle(TriangulationPoint p1, TriangulationPoint p2, TriangulationPoint p3)
        {
            Points._0 = p1;
            Points._1 = p2;
            Points._2 = p3;
        }
    }
}

namespace Poly2Tri.Triangulation.Polygon
{
    using Poly2Tri.Triangulation.Delaunay;

    public class PolygonPoint : TriangulationPoint
    {
        public PolygonPoint(double x, double y) : base(x, y)
        {
        }
    }

    /// <summary>A simple polygon (either winding); Triangles is filled by DTSweep.Triangulate.</summary>
    public class Polygon
    {
        internal readonly List<PolygonPoint> m_points;
        internal readonly List<DelaunayTriangle> m_triangles = new List<DelaunayTriangle>();

        public Polygon(IList<PolygonPoint> points)
        {
            m_points = new List<PolygonPoint>(points);
        }

        public IList<DelaunayTriangle> Triangles { get { return m_triangles; } }
    }
}

namespace Poly2Tri.Triangulation.Delaunay.Sweep
{
    using PolygonShape = global::Poly2Tri.Triangulation.Polygon.Polygon;

    /// <summary>Holds the polygon to triangulate.</summary>
    public class DTSweepContext
    {
        internal PolygonShape m_polygon;

        public void PrepareTriangulation(PolygonShape p)
        {
            m_polygon = p;
        }
    }

    /// <summary>Triangulates the prepared polygon by ear clipping.</summary>
    public static class DTSweep
    {
        private const double Epsilon = 1e-12;

        public static void Triangulate(DTSweepContext tcx)
        {
            PolygonShape polygon = tcx.m_polygon;
            polygon.m_triangles.Clear();
            var pts = polygon.m_points;
            int n = pts.Count;
            if (n < 3)
            {
                return;
            }

            // Work counter-clockwise.
            List<int> ring = new List<int>(n);
            for (int i = 0; i < n; i++)
            {
                ring.Add(i);
            }
            double area = 0.0;
            for (int i = 0; i < n; i++)
            {
                var a = pts[i];
                var b = pts[(i + 1) % n];
                area += a.X * b.Y - b.X * a.Y;
            }
            if (area < 0.0)
            {
                ring.Reverse();
            }

            while (ring.Count > 3)
            {
                int count = ring.Count;
                int ear = -1;
                int degenerate = -1;
                for (int i = 0; i < count && ear < 0; i++)
                {
                    var a = pts[ring[(i + count - 1) % count]];
                    var b = pts[ring[i]];
                    var c = pts[ring[(i + 1) % count]];
                    double cross = (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X);
                    if (cross <= Epsilon)
                    {
                        if (degenerate < 0 && Math.Abs(cross) <= Epsilon)
                        {
                            degenerate = i;
                        }
                        continue;
                    }
                    bool blocked = false;
                    for (int j = 0; j < count && !blocked; j++)
                    {
                        var p = pts[ring[j]];
                        if (ReferenceEquals(p, a) || ReferenceEquals(p, b) || ReferenceEquals(p, c) || same(p, a) || same(p, b) || same(p, c))
                        {
                            continue;
                        }
                        blocked = insideOrOn(p, a, b, c);
                    }
                    if (!blocked)
                    {
                        ear = i;
                    }
                }
                if (ear < 0)
                {
                    if (degenerate >= 0)
                    {
                        // A collinear vertex adds no area: drop it.
                        ring.RemoveAt(degenerate);
                        continue;
                    }
                    ear = 0;
                }
                addTriangle(polygon, pts, ring, ear);
                ring.RemoveAt(ear);
            }
            addTriangle(polygon, pts, ring, 1);
        }

        private static void addTriangle(PolygonShape polygon, List<global::Poly2Tri.Triangulation.Polygon.PolygonPoint> pts, List<int> ring, int i)
        {
            int count = ring.Count;
            polygon.m_triangles.Add(new DelaunayTriangle(pts[ring[(i + count - 1) % count]], pts[ring[i]], pts[ring[(i + 1) % count]]));
        }

        private static bool same(TriangulationPoint p, TriangulationPoint q)
        {
            return p.X == q.X && p.Y == q.Y;
        }

        private static bool insideOrOn(TriangulationPoint p, TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            double d1 = side(p, a, b);
            double d2 = side(p, b, c);
            double d3 = side(p, c, a);
            return d1 >= -Epsilon && d2 >= -Epsilon && d3 >= -Epsilon;
        }

        private static double side(TriangulationPoint p, TriangulationPoint a, TriangulationPoint b)
        {
            return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
        }
    }
}
