/*
 * Ties one toggle to a scroll index: a user turning it on sends ChangeScrollPosMsg, while a
 * ChangeToggleMsg for its index turns it on without sending.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreFramework;

public class ToogleItem : MonoBehaviour { 
	public Toggle toggle;
    public  int index = 0;
    bool isUpdate = false;
    private void toggleChange(bool b)
    {
        // isUpdate marks a change made by UpdateItem, so that change does not echo back as a
        // scroll request; it is cleared after any change.
        if (b && !isUpdate)
        {
            Debuger.Log("index=" + index);
            TMessage.Notify(new ChangeScrollPosMsg() { Index=index});
        }
        isUpdate = false;
    }

    public void InitToggle()
    {
        if (index==0)
        {
            toggle.isOn = true;
        }
    }

    private void UpdateItem(ChangeToggleMsg msg)
    {
        if (index==msg.Index)
        {
            isUpdate = true;
            toggle.isOn = true;
        }
    }

    void OnEnable()
    {
        toggle.onValueChanged.AddListener(toggleChange);
        TMessage.AddListener<ChangeToggleMsg>(UpdateItem);
    }

    void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(toggleChange);
        TMessage.RemoveListener<ChangeToggleMsg>(UpdateItem);
    }
}
