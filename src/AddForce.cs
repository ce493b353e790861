/*
 * Tilts the pan under panParent about its local z axis and flings whatever it hits while it is
 * tilting. Each physics step while the game is running, primary-button or touch input raises
 * zEuler toward topZRotation and marks the pan as tossing (isPaoPan). Without that input, zEuler
 * falls back toward the angle captured in Start. Each input step also asks playerManager to
 * release the Wuhuarou. OnCollisionEnter2D reads the isPaoPan flag that FixedUpdate sets, so
 * contacts made while the pan is rising get an impulse.
 */
using UnityEngine;

public class AddForce : MonoBehaviour
{
    public Transform panParent;

    float zEuler;//目前zEuler

    float initZRotation;//初始zEuler

    public float topZRotation;//最大zEuler

    public float angleScale;//角度变化系数

    public float forceScale;//添加shiji力系数

    public PlayerManager playerManager;

    bool isPaoPan;
    int uiLayout = 5;
    string UiName="btn_selet";
    // Start is called before the first frame update
    void Start()
    {
        if (panParent != null)
        {
            // The rest angle is captured once here; FixedUpdate clamps the lowering back to this
            // value, so panParent must be assigned before Start runs.
            initZRotation = panParent.transform.localEulerAngles.z;
            zEuler = initZRotation;
        }
    }
    private void FixedUpdate()
    {
        // Reads the static Instance rather than the playerManager field, so input is ignored
        // unless the current PlayerManager is in the runing state.
        if (PlayerManager.Instance.resultInfo != ResultInfo.runing)
        {
            return;
        }
        if (GameTool.IsClickOnUI(ref UiName))
        {
            return;
        }
        // A held mouse button counts on every step, but a touch counts only on the step where it
        // begins, so a held finger raises the pan once.
        if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {//鼠标点击或屏幕触摸
            if (playerManager != null)
            {
                playerManager.ReleaseWuhuarou();
            }
            else
            {
                Debug.Log("handController is null!");
            }
            if (zEuler < topZRotation)
            {
                // The angle grows by angleScale degrees per second. For example, 100 × 0.02 s adds
                // 2 per step. The clamp applies on the next step, so 89 rises to 91 before being
                // set to 90.
                zEuler += angleScale * Time.fixedDeltaTime;
            }
            else
            {
                zEuler = topZRotation;
            }
            isPaoPan = true;
        }
        else
        {
            if (zEuler > initZRotation)
            {
                zEuler -= angleScale * Time.fixedDeltaTime;
            }
            else
            {
                zEuler = initZRotation;
            }
            isPaoPan = false;
        }
        if (panParent != null)
        {
            panParent.transform.localRotation = Quaternion.Euler(0, 0, zEuler);
        }
        else
        {
            Debug.LogWarning("panParent is null");
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (isPaoPan)
        {
            for (int i = 0; i < collision.contactCount; i++)
            {
                // The impulse is applied at each contact point along that contact's normal, so
                // off-centre hits also add spin. The other body must carry a Rigidbody2D.
                collision.transform.GetComponent<Rigidbody2D>().AddForceAtPosition(collision.GetContact(i).normal * forceScale, collision.GetContact(i).point, ForceMode2D.Impulse);
            }
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
    }
    void OnCollisionStay2D(Collision2D collision)
    {
    }
}
