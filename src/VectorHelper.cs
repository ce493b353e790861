/*
 * Vector extension helpers: a 2D perpendicular taken through a cross product in the XZ plane,
 * component-wise offsets, and uniform scaling.
 */
using UnityEngine;

public static class VectorHelper
{
    public static Vector2 GetPerpendicular(this Vector2 vector)
    {
        // Lifting (x, y) to (x, 0, y) and crossing it with up gives (-y, 0, x), so (1, 0) becomes
        // (0, 1).
        Vector3 temp = Vector3.Cross(new Vector3(vector.x, 0, vector.y), Vector3.up);
        return new Vector2(temp.x, temp.z);
    }

    public static Vector3 SetOffset(this Vector3 target, Vector3 offset)
    {
        return new Vector3(target.x + offset.x, target.y + offset.y, target.z + offset.z);
    }

    public static Vector3 SetOffset(this Vector3 target, Vector2 offset)
    {
        // The 2D overload leaves z unchanged.
        return new Vector3(target.x + offset.x, target.y + offset.y, target.z);
    }

    public static Vector3 SetScale(this Vector3 target, float factor)
    {
        return target * factor;
    }
}
