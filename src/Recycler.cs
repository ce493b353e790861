/*
 * Lets subclasses return their own GameObject to Pool through Recycle.
 */
using UnityEngine;

public class Recycler : MonoBehaviour
{
    public bool isPooled;
    protected void Recycle()
    {
        Pool.Recycle(this.gameObject);
    }
}
