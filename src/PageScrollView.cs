/*
 * Pages a horizontal ScrollRect. Init turns itemList and itemsInAPage into pageCount and a map of
 * normalized positions, one per page. DeInit must run first, because it resets the map to [0],
 * saves the scroll position and clears the items. Releasing a drag snaps currPage to the nearest
 * page, and the button methods step currPage by one. All three set targetPos and restart the
 * animation clock. FixedUpdate then lerps horizontalNormalizedPosition toward targetPos whenever
 * no drag is in progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageScrollView : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
{
    public List<GameObject> itemList;

    public int itemsInAPage;

    private bool isDrag;
    public List<float> pageProgressMap;
    private float targetPos;
    public int currPage;

    public int pageCount;

    private ScrollRect _srect;
    private float tmpProgress;

    public ScrollRect srect
    {
        get
        {
            if (!_srect)
            {
                _srect = GetComponent<ScrollRect>();
            }
            return _srect;
        }
    }

    /// <summary>
    /// pageCount rounds up, so 7 items at 3 per page gives 3 pages. After DeInit the map starts at
    /// 0, and this appends k/(pageCount-1). Four pages gives 0, 1/3, 2/3, 1, so index k is the
    /// position of page k.
    /// </summary>
    public void Init(bool Ischangepos = false)
    {

        // itemsInAPage must be positive; with zero the integer division throws.
        pageCount = itemList.Count / itemsInAPage;
        if (itemList.Count % itemsInAPage != 0)
        {
            pageCount++;
        }
        if (itemList != null && itemList.Count != 0)
        {
            // Init only appends, so calling it twice without DeInit leaves the map longer than
            // pageCount. With one page the loop does not run, and the map stays [0].
            for (float i = 1; i < pageCount; i++)
            {
                pageProgressMap.Add(i / (pageCount - 1));

            }
        }
        if (Ischangepos)
        {
            // Restores the position that DeInit saved before the list was rebuilt.
            srect.horizontalNormalizedPosition = tmpProgress;
        }
    }

    public void ChangeSrectPos()
    {
        srect.horizontalNormalizedPosition = 0;
    }

    public void DeInit()
    {
        tmpProgress = srect.horizontalNormalizedPosition;
        pageProgressMap = new List<float>() { 0.0f };
        itemList.Clear();
    }

    void FixedUpdate()
    {
        if (!isDrag)
        {
            // The animation stops once progress passes 1 and resumes only when a drag end or a
            // button resets it to 0. With moveSpeed 5, that takes about 0.2 seconds.
            if (pageMoveProgress < 0 || pageMoveProgress > 1) return;
            pageMoveProgress = (Time.time - pageMoveStartTime) * moveSpeed;
            // The check above runs before this assignment, so the frame where progress first
            // exceeds 1 still lerps with t clamped to 1 and lands exactly on targetPos.
            srect.horizontalNormalizedPosition = Mathf.Lerp(srect.horizontalNormalizedPosition, targetPos, pageMoveProgress);
        }
    }

    public float moveSpeed = 5;

    private float pageMoveProgress;
    private float pageMoveStartTime;
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }
    /// <summary>
    /// Snaps to the map entry nearest the release position. That entry becomes both the target and
    /// the current page, and the animation clock restarts.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        if (pageCount == 0)
        {
            return;
        }

        float tempPos = srect.horizontalNormalizedPosition;
        int tempIndex = 0;
        // The search starts from entry 0, so ties keep the lower page index.
        float tempOffest = Mathf.Abs(pageProgressMap[tempIndex] - tempPos);

        Debuger.Log("tempPos=" + tempPos + "offest=" + tempOffest + "pageProgressMap.Count=" + pageProgressMap.Count);
        for (int i = 1; i < pageProgressMap.Count; i++)
        {
            var offest = Mathf.Abs(tempPos - pageProgressMap[i]);
            if (offest < tempOffest)
            {
                tempIndex = i;
                tempOffest = offest;
            }
        }


        targetPos = pageProgressMap[tempIndex];
        currPage = tempIndex;
        pageMoveStartTime = Time.time;
        pageMoveProgress = 0;


        Debuger.LogFormat("endDrag, targetPos:{0} page:{1}", targetPos, currPage);
    }

    public void BtnLeftGo()
    {
        pageMoveStartTime = Time.time;
        pageMoveProgress = 0;
        // Stepping left from page 0 leaves currPage at 0.
        currPage = Mathf.Clamp(currPage - 1, 0, pageCount);
        targetPos = pageProgressMap[currPage];

        Debuger.LogFormat("index:{0} targetPos:{1} pagecount:{2}", currPage, targetPos, pageCount);

    }

    public void BtnRightGo()
    {
        Debug.Log("rightbtn");
        pageMoveStartTime = Time.time;
        pageMoveProgress = 0;
        // With 4 pages, stepping right from page 3 stays on 3 and targets pageProgressMap[3],
        // which is 1. The map must have been built by Init first.
        currPage = Mathf.Clamp(currPage + 1, 0, pageCount - 1);
        targetPos = pageProgressMap[currPage];

        Debuger.LogFormat("index:{0} targetPos:{1} pagecount:{2}", currPage, targetPos, pageCount);

    }
}
