/*
 * Slides a hand in and out along local X with DOTween. When released, it detaches a body from a
 * joint and plays a sprite frame sequence. HandPushOut moves to outPosition over 0.8 seconds, then
 * allows release and runs its callback. ReleaseWuhuarou acts only after that: it clears the
 * joint's connected body, reparents judgeRou under playerManager, and starts the frames. Update
 * advances the frames and slides the hand back in after the last one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AnimController : MonoBehaviour {
    public List<Sprite> Sprites;
    public float speed;
    public DistanceJoint2D track;
    public Vector3 outPosition;
    public Vector3 inPosition;
    [HideInInspector]
    public PlayerManager playerManager;
    public JudgeRou judgeRou;
    SpriteRenderer spriterenderer;
    float timeCount;
    int maxCount;
    int currentFrame;
    bool isStarted;
    bool canRelease;
    void Start()
    {
        spriterenderer = GetComponent<SpriteRenderer>();
        // The count is cached once here, so Update bounds frames by the list size at Start.
        maxCount = Sprites.Count;
    }

    void Update()
    {
        if(isStarted)
        {
            timeCount += Time.deltaTime * speed;
            // With speed 10 and 12 sprites, 0.3 seconds gives frame 3; once timeCount passes 11.5
            // it rounds to 12, beyond index 11, so playback ends.
            currentFrame = Mathf.RoundToInt(timeCount);
            if(currentFrame <= maxCount - 1)
            {
                spriterenderer.sprite = Sprites[currentFrame];
            }
            else
            {
                isStarted = false;
                HandPushIn();
            }
        }
    }

    void StartAnim()
    {
        // A new release plays the frames from the first one again.
        if (!isStarted) timeCount = 0;
        isStarted = true;
    }

    public void InitPosition()
    {
        transform.localPosition = inPosition;
    }

    public void HandPushOut(Action action)
    {
        // Release only becomes possible once this slide completes.
        transform.DOLocalMoveX(outPosition.x, 0.8f).OnComplete(() =>
        {
            CanReleaseRou();
            if(action != null)
            {
                action();
            }
        });
    }

    public void HandPushIn()
    {
        transform.DOLocalMoveX(inPosition.x, 0.8f);
    }

    void CanReleaseRou()
    {
        canRelease = true;
    }

    public void ReleaseWuhuarou()
    {
        if(track != null)
        {
            if(canRelease)
            {
                track.connectedBody = null;
                judgeRou.transform.parent = playerManager.transform;
                StartAnim();
            }
        }
        else
        {
            Debug.LogError("track null ");
        }
    }
}
