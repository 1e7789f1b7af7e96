using UnityEngine;

/// <summary>
/// Math helpers of the game.
/// </summary>
public static class BumpMathUtils
{
    /// <summary>
    /// Picks an index with a chance proportional to its weight.
    /// </summary>
    public static int ChooseRandom(float[] weights)
    {
        float total = 0f;
        foreach (float weight in weights)
        {
            total += weight;
        }

        float point = Random.Range(0f, total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (point < weights[i])
            {
                return i;
            }
            point -= weights[i];
        }
        return weights.Length - 1;
    }
}
