using System.Collections;
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;

public class SpinView : UIViewSingleton<SpinView>
{
    public Transform maskTf;

    /// <summary>
    /// The blocking mask appears only after delayTime seconds, 1 by default, counted from the
    /// latest Show. It is hidden again at the start of each Show.
    /// </summary>
    public void Show(float delayTime = 1f)
    {
        base.Show();

        StopAllCoroutines();
        StartCoroutine(delayTimeShow(delayTime));
    }

    IEnumerator delayTimeShow(float delayTime = 0)
    {
        maskTf.gameObject.SetActive(false);
        yield return new WaitForSeconds(delayTime);
        maskTf.gameObject.SetActive(true);
    }
}
