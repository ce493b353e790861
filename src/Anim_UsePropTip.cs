/*
 * Puts the tip at the prop button, then alternates the hand between two sprites every 0.2 seconds
 * while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreFramework;
using static Utils;
public class Anim_UsePropTip : UIView
{
	public Image handImg;
	public Image arrowImg;
	public Transform propBtnTrans;

	protected override void OnEnable()
	{
		StartCoroutine(StartAnim());
	}

	IEnumerator StartAnim()
	{
		transform.position = propBtnTrans.position;
		while(true)
		{
			SetSprite(handImg,"AR_Frame_s");
			yield return Yield.GetYieldForSeconds(0.2f);
			SetSprite(handImg,"AR_Frame_s2");
			yield return Yield.GetYieldForSeconds(0.2f);
		}
	}

}
