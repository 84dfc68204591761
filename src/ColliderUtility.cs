using UnityEngine;

public static class ColliderUtility
{
    /// <summary>
    /// A random point inside a circle of that radius around the origin.
    /// </summary>
    public static Vector2 RandomVector2(float radius)
    {
        return Random.insideUnitCircle * radius;
    }
}
