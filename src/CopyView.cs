/*
 * Hides its own GameObject two seconds after Show, through a delayed Invoke.
 */
using UnityEngine;

public class CopyView : MonoBehaviour
{
    public void Show()
    {
        Invoke("SetActive",2);
    }

    private void SetActive()
    {
        gameObject.SetActive(false);
    }
}
