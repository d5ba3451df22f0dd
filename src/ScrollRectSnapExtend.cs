/*
 * Extends Unity's ScrollRect so the content settles on whole pages. Page counts per axis give a
 * normalized step per page. Ending a drag rounds the position to the nearest page, and Update
 * eases toward that page unless the user is dragging. A short, fast drag also counts as a flick
 * and moves one more page. Vertical page numbers count from the top, while the internal vIndex
 * counts from the bottom, as normalizedPosition.y does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectSnapExtend : ScrollRect {
    /// <summary>
    /// Easing speed for the Lerp in Update, multiplied by unscaled frame time.
    /// </summary>
    private float smooth = 10;
    /// <summary>
    /// A drag counts as a flick only when it lasts at most 0.3 seconds and covers at least 5
    /// percent of the screen size on that axis; on a 1920-pixel-high screen that is 96 pixels.
    /// </summary>
    private float flickThresholdTime = 0.3f;
    private float flickThresholdScreenHeightPercentage = 5f;
    private float flickThresholdScreenWidthPercentage = 5f;

    private int hIndex;
    private int vIndex;

    private Vector2 snapTargetPosition;

    private float hPerPage;
    private float vPerPage;

    private bool isDragging = false;
    private bool forcePositionUpdate = false;
    private float dragStartTime;

    public int horizontalPageCnt = 1;
    public int verticalPageCnt = 1;

    /// <summary>
    /// Normalized distance between pages is 1/(count - 1), so 5 pages give 0.25 with pages at 0,
    /// 0.25, 0.5, 0.75 and 1; a single page gives 1.
    /// </summary>
    protected override void Awake()
    {
        if(horizontalPageCnt > 1)
        {
            hPerPage = 1.0f / (horizontalPageCnt - 1);
        }
        else
        {
            hPerPage = 1.0f;
        }

        if(verticalPageCnt > 1)
        {
            vPerPage = 1.0f / (verticalPageCnt - 1);
        }
        else
        {
            vPerPage = 1.0f;
        }
    }

    /// <summary>
    /// Starts on vertical page 0, which is the top, and horizontal page 0, which is the left.
    /// </summary>
    protected override void Start ()
    {
        this.ChangeTargetPosFromVerticalIndex(0);

        this.ChangeTargetPosFromHorizontalIndex(0);
	}
	
    void Update()
    {
        // Eases with unscaled time, so the content still moves while Time.timeScale is 0, and
        // jumps the last bit once it is within 0.009 of the target.
        if(!isDragging)
        {
            if (normalizedPosition != snapTargetPosition)
            {
                normalizedPosition = Vector2.Lerp(normalizedPosition, snapTargetPosition, smooth * Time.unscaledDeltaTime);
                if (Vector2.Distance(normalizedPosition, snapTargetPosition) < 0.009f)
                {
                    normalizedPosition = snapTargetPosition;
                }
            }
        }
        
        if(forcePositionUpdate)
        {
            snapTargetPosition = CalcSnapPosition();
            forcePositionUpdate = false;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        isDragging = true;
        dragStartTime = Time.unscaledTime;

    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        // Rounds to the nearest page before the flick check, so a flick steps one page on from
        // that rounded page.
        UpdateIndex();
        snapTargetPosition = CalcSnapPosition();
        isDragging = false;

        CheckFlick(eventData);

    }

    private void CheckFlick(PointerEventData eventData)
    {
        float dragDuration = Time.unscaledTime - dragStartTime;

        if(vertical && verticalPageCnt > 0)
        {
            float height = eventData.position.y - eventData.pressPosition.y;
            float percentage = (height / Screen.height) * 100;
            if (dragDuration <= flickThresholdTime && Mathf.Abs(percentage) >= flickThresholdScreenHeightPercentage)
            {
                // Dragging up goes to the next page, which lies further down the content.
                if (height >= 0.0f)
                {
                    this.ChangePageNextVertical();
                }
                else
                {
                    this.ChangePagePrevVertical();
                }
            }
        }

        if(horizontal && horizontalPageCnt > 0)
        {
            float width = eventData.position.x - eventData.pressPosition.x;
            float percentage = (width / Screen.width) * 100;

            if (dragDuration <= flickThresholdTime && Mathf.Abs(percentage) >= flickThresholdScreenWidthPercentage)
            {
                // Dragging right goes to the previous page.
                if (width >= 0.0f)
                {
                    this.ChangePagePrevHorizontal();
                }
                else
                {
                    this.ChangePageNextHorizontal();
                }
            }
        }

    }

    private void UpdateIndex()
    {
        int tmpHIdx = -1;
        int tmpVIdx = -1;


        if (horizontal && horizontalPageCnt > 0)
        {
            // Example with 5 pages: x 0.6 / 0.25 = 2.4, which rounds to page 2; the result is then
            // clamped to 0..count-1.
            tmpHIdx = Mathf.RoundToInt(normalizedPosition.x / hPerPage);
            tmpHIdx = Mathf.Clamp(tmpHIdx, 0, horizontalPageCnt - 1);
            hIndex = tmpHIdx;
        }

        if (vertical && verticalPageCnt > 0)
        {
            tmpVIdx = Mathf.RoundToInt(normalizedPosition.y / vPerPage);
            tmpVIdx = Mathf.Clamp(tmpVIdx, 0, verticalPageCnt - 1);
            vIndex = tmpVIdx;
        }
    }

    private Vector2 CalcSnapPosition()
    {
        // An axis that is turned off or has no pages keeps its current position.
        float targetPointH = horizontal && horizontalPageCnt > 0 ? hIndex * hPerPage : normalizedPosition.x;
        float targetPointV = vertical && verticalPageCnt > 0 ? vIndex * vPerPage : normalizedPosition.y;

        return new Vector2(targetPointH, targetPointV);
    }

    public void ChangeTargetPosFromVerticalIndex(int index)
    {
        // Page numbers run from the top but vIndex runs from the bottom: with 3 pages, page 0
        // becomes vIndex 2, which is normalized y 1.0.
        vIndex = verticalPageCnt - 1 - index;
        snapTargetPosition = CalcSnapPosition();
    }

    public int GetVerticalIndex()
    {
        // Inverse of that mapping: count - 1 - vIndex.
        return -(vIndex - verticalPageCnt + 1);
    }

    public void ChangePageNextVertical()
    {
        int newIndex = this.GetVerticalIndex() + 1;
        // Clamped to the last page.
        if(newIndex >= verticalPageCnt)
        {
            newIndex = verticalPageCnt - 1;
        }
        this.ChangeTargetPosFromVerticalIndex(newIndex);
    }

    public void ChangePagePrevVertical()
    {
        int newIndex = this.GetVerticalIndex() - 1;
        // Clamped to page 0.
        if (newIndex <= 0)
        {
            newIndex = 0;
        }
        this.ChangeTargetPosFromVerticalIndex(newIndex);
    }



    public void ChangeTargetPosFromHorizontalIndex(int index)
    {
        hIndex = index;
        snapTargetPosition = CalcSnapPosition();
    }

    public int GetHorizontalIndex()
    {
        return hIndex;
    }

    public void ChangePageNextHorizontal()
    {
        int newIndex = this.GetHorizontalIndex() + 1;
        // Clamped to the last page.
        if (newIndex >= horizontalPageCnt)
        {
            newIndex = horizontalPageCnt - 1;
        }
        this.ChangeTargetPosFromHorizontalIndex(newIndex);
    }

    public void ChangePagePrevHorizontal()
    {
        int newIndex = this.GetHorizontalIndex() - 1;
        // Clamped to page 0.
        if (newIndex <= 0)
        {
            newIndex = 0;
        }
        this.ChangeTargetPosFromHorizontalIndex(newIndex);
    }

}
