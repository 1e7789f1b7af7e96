// Stand-in for UnityEngine (the Unity engine): Quaternion, a rotation.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A unit quaternion. Euler angles are in degrees and applied z, then x, then y, like the engine.
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        private const double Deg2Rad = Math.PI / 180.0;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n == Vector3.zero)
            {
                return identity;
            }
            double half = angle * Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f)
            {
                return identity;
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        /// <summary>Rotation angles in degrees, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double xx = x * x, yy = y * y, zz = z * z;
                double r02 = 2.0 * (x * z + w * y);
                double r10 = 2.0 * (x * y + w * z);
                double r11 = 1.0 - 2.0 * (xx + zz);
                double r12 = 2.0 * (y * z - w * x);
                double r20 = 2.0 * (x * z - w * y);
                double r00 = 1.0 - 2.0 * (yy + zz);
                double r22 = 1.0 - 2.0 * (xx + yy);
                double sx = Math.Max(-1.0, Math.Min(1.0, -r12));
                double ex = Math.Asin(sx);
                double ey;
                double ez;
                if (Math.Abs(sx) < 0.999999)
                {
                    ey = Math.Atan2(r02, r22);
                    ez = Math.Atan2(r10, r11);
                }
                else
                {
                    ey = Math.Atan2(-r20, r00);
                    ez = 0.0;
                }
                return new Vector3(normalizeAngle(ex / Deg2Rad), normalizeAngle(ey / Deg2Rad), normalizeAngle(ez / Deg2Rad));
            }
        }

        private static float normalizeAngle(double degrees)
        {
            double a = degrees % 360.0;
            if (a < 0.0)
            {
                a += 360.0;
            }
            if (a >= 359.99995)
            {
                a = 0.0;
            }
            return (float)a;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + 2w(u x v) + 2u x (u x v), with u the vector part.
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }
}
