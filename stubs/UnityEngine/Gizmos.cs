// Stand-in for UnityEngine (the Unity engine): Gizmos and GUILayout (editor drawing); calls keep nothing and draw nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        /// <summary>
        /// Only a setter here, which drops the value; in Unity, Gizmos.color can also be read back.
        /// </summary>
        public static Color color
        {
            set { }
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class GUIStyle
    {
    }

    public static class GUILayout
    {
        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void BeginVertical(GUIStyle style)
        {
        }

        public static void EndVertical()
        {
        }
    }
}
