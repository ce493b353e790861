/*
 * Recycles this view to Pool when an end-view message arrives. While the game is still running, it
 * also recycles itself, and first marks the game as failed, once its renderer is no longer visible
 * to any camera.
 */
using UnityEngine;
using CoreFramework;

public class JudgeRou :UIView
{
    // Start is called before the first frame update
    void Start()
    {
        AddListener<ShowEndViewMsg>(resultMsg);
    }
    private void OnDestroy()
    {
        RemoveListener<ShowEndViewMsg>(resultMsg);
    }
    void resultMsg(ShowEndViewMsg msg)
    {
        Pool.Recycle(transform.gameObject);
    }

    void OnBecameInvisible()
    {
        if (PlayerManager.Instance.resultInfo != ResultInfo.runing)
        {
            return;
        }
        Debug.LogError("游戏失败" + PlayerManager.Instance.resultInfo);
        PlayerManager.Instance.changeGameState(ResultInfo.faild);
        Pool.Recycle(transform.gameObject);
    }
}
