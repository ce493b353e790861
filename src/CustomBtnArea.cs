/*
 * An Image that draws no pixels but still takes part in UI raycasts. It accepts a click only where
 * the screen point, converted through Camera.main, falls inside the PolygonCollider2D on the same
 * object, so the clickable area follows the collider's shape.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PolygonCollider2D))]
public class CustomBtnArea : Image
{
    private PolygonCollider2D _polygonCollider2D;
    private PolygonCollider2D polygonCollider2D
    {
        get
        {
            if (!_polygonCollider2D)
            {
                _polygonCollider2D = GetComponent<PolygonCollider2D>();
            }

            return _polygonCollider2D;
        }
    }

    protected CustomBtnArea()
    {
        useLegacyMeshGeneration = true;

    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // Clearing the helper leaves no vertices, so nothing is drawn while the component still
        // receives raycasts.
        vh.Clear();
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return polygonCollider2D.OverlapPoint(Camera.main.ScreenToWorldPoint(screenPoint));
    }
}
