/*
 * Static helpers that trace wireframe shapes as line segments with Debug.DrawLine: a circle around
 * any axis, and the twelve edges of an axis-aligned box.
 */
using UnityEngine;

public class DebugDraw
{
	public static void DrawCircle(Vector3 center, float radius, Vector3 upAxis, uint numberOfSubdivisions, Color color)
    {
        // Points are generated in the XZ plane, whose normal is Vector3.up, and this rotation
        // turns that plane so its normal matches upAxis.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, upAxis);

        float angle = (Mathf.PI * 2f) / numberOfSubdivisions;

        Vector3 pos = new Vector3(radius, 0, 0);

        pos = (rotation * pos) + center;

        Vector3 startPos = pos;

        // Example: 4 subdivisions give an angle of π/2, so the loop visits π/2, π and 3π/2, and
        // the last line closes back to the point at angle 0.
        for(float theta = angle; theta < 2 * Mathf.PI; theta += angle)
        {
            float x = radius * Mathf.Cos(theta);
            float y = radius * Mathf.Sin(theta);

            Vector3 newPos = new Vector3(x, 0, y);

            newPos = rotation * newPos + center;

            Debug.DrawLine(pos, newPos, color);

            pos = newPos;
        }
        Debug.DrawLine(pos, startPos, color);
    }

	public static void DrawBound(Bounds bound, Color color)
	{
        // In the corner numbers, 1 means +y, 2 means +x and 4 means +z, so each edge joins two
        // corners that differ in one of these.
        Vector3 point0 = bound.center + new Vector3(-bound.extents.x, -bound.extents.y, -bound.extents.z);
        Vector3 point1 = bound.center + new Vector3(-bound.extents.x,  bound.extents.y, -bound.extents.z);
        Vector3 point2 = bound.center + new Vector3( bound.extents.x, -bound.extents.y, -bound.extents.z);
        Vector3 point3 = bound.center + new Vector3( bound.extents.x,  bound.extents.y, -bound.extents.z);
        Vector3 point4 = bound.center + new Vector3(-bound.extents.x, -bound.extents.y,  bound.extents.z);
        Vector3 point5 = bound.center + new Vector3(-bound.extents.x,  bound.extents.y,  bound.extents.z);
        Vector3 point6 = bound.center + new Vector3( bound.extents.x, -bound.extents.y,  bound.extents.z);
        Vector3 point7 = bound.center + new Vector3( bound.extents.x,  bound.extents.y,  bound.extents.z);

        // The first four lines outline the min-z face, the next four the max-z face, and the last
        // four join matching corners.
        Debug.DrawLine(point0, point1, color);
        Debug.DrawLine(point1, point3, color);
        Debug.DrawLine(point3, point2, color);
        Debug.DrawLine(point2, point0, color);

        Debug.DrawLine(point4, point5, color);
        Debug.DrawLine(point5, point7, color);
        Debug.DrawLine(point7, point6, color);
        Debug.DrawLine(point6, point4, color);

        Debug.DrawLine(point0, point4, color);
        Debug.DrawLine(point1, point5, color);
        Debug.DrawLine(point2, point6, color);
        Debug.DrawLine(point3, point7, color);
	}
}
