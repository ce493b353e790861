/*
 * Reports level success once a collision lasts timeToNextLevel seconds: entering a collision
 * resets the timer, each stay callback adds Time.deltaTime, and clearing isLevelPass keeps success
 * from being reported again.
 */
using UnityEngine;
using CoreFramework;

public class JudgeRouStay : MonoBehaviour
{
    public float timeToNextLevel = 1f;
    public bool isLevelPass = true;
    private float timeCount;

    void OnCollisionEnter2D(Collision2D collision)
    {

        timeCount = 0;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {

    }
    void OnCollisionStay2D(Collision2D collision)
    {
        timeCount += Time.deltaTime;
        if (timeCount>=timeToNextLevel&&isLevelPass)
        {
            Debug.Log("the Success==================>");
            PlayerManager.Instance.changeGameState(ResultInfo.succful);
            isLevelPass = false;
        }
    }
}
