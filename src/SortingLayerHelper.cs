/*
 * Sets the sorting layer name and order on the Renderer of this object, also in the editor. The
 * values are applied at Start when autoUpdate is set, or whenever UpdateLayer is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayerHelper : MonoBehaviour
{
    public string layer;
    public int order;
    public bool autoUpdate;

    private string lastLayer;
    private int lastOrder;


    // Use this for initialization
    void Start()
    {
        if (autoUpdate)
        {
            UpdateLayer(layer,order);
        }
    }

    public void UpdateLayer(string layerName,int orderNum)
    {
        layer = layerName;
        order = orderNum;
        lastLayer = layer;
        lastOrder = order;
        // An empty name falls back to "Default" on the Renderer, while the layer field keeps the
        // empty value.
        if (string.IsNullOrEmpty(layerName)) layerName = "Default";
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().sortingLayerName = layerName;
            GetComponent<Renderer>().sortingOrder = orderNum;
            return;
        }
    }

    public void UpdateLayer()
    {
        UpdateLayer(layer,order);
    }

}
