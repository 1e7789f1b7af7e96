/*
 * Contract that takes an array of 2D vertices and returns an int array from Triangulate, with no
 * algorithm fixed here.
 */
using UnityEngine;

public interface IRageTriangulator
{
  int[] Triangulate(Vector2[] verts);
}
