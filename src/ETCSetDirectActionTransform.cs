/*
 * On Start, registers this GameObject's transform with ETCInput as the direct-action transform for
 * each of up to two named axes, skipping any name left empty.
 */
using UnityEngine;

[AddComponentMenu("EasyTouch Controls/Set Direct Action Transform ")]
public class ETCSetDirectActionTransform : MonoBehaviour {

	public string axisName1;
	public string axisName2;
	void Start () {
		if (!string.IsNullOrEmpty(axisName1)) {	
			ETCInput.SetAxisDirecTransform(axisName1,transform);
		}
		if (!string.IsNullOrEmpty(axisName2)) {
			ETCInput.SetAxisDirecTransform(axisName2,transform);
		}
	}

}
