/*
 * Places this object inside the area of a parent panel or widget by a percentage along each axis,
 * recomputing every frame and also in the editor. Reposition first builds a rectangle from the
 * panel's screen area or clipping area, or from the widget's scaled size and pivot. It then
 * rescales that rectangle so its height matches the UI root's active height, and finally sets the
 * local x and/or y from the offsets and percentages. With neither a panel nor a widget it leaves
 * the position untouched.
 */
using System;

using UnityEngine;

[ExecuteInEditMode]
public class RelativePosition : MonoBehaviour
{
    public UIPanelNG panelContainer;
    public UIWidget widgetContainer;

    public bool PositionHorizontal;
    public float HorizontalPositionInPercents;

    public bool PositionVertical;
    public float VerticalPositionInPercents;

    public float TopOffset;
    public float BottomOffset;
    public float LeftOffset;
    public float RightOffset;

    /// <summary>
    /// Reference area rebuilt on each Reposition; only its width and height feed the final
    /// position.
    /// </summary>
    private Rect mRect;
    
    private Transform _cachedTransform;
    
    /// <summary>
    /// Optional; when it is absent the rectangle's size is used unscaled.
    /// </summary>
    private UIRoot mRoot;

    // Use this for initialization
    void Start()
    {
        _cachedTransform = transform;
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);

        Reposition();
    }

    private void Reposition()
    {
        if (panelContainer != null)
        {
            // Panel-based coordinates
            if (panelContainer.clipping == UIDrawCall.Clipping.None)
            {
                // No clipping -- use the panel's viewable rectangle
                mRect.xMin = -Screen.width * 0.5f;
                mRect.yMin = -Screen.height * 0.5f;
                mRect.xMax = -mRect.xMin;
                mRect.yMax = -mRect.yMin;
            }
            else
            {
                // Clipped panel -- use the clipping rectangle
                Vector4 clip = panelContainer.clipRange;
                // clipRange holds the centre in x,y and the size in z,w, so the corner is the
                // centre minus half the size; e.g. centre (0,0) and size (400,300) give x -200 and
                // y -150.
                mRect.x = clip.x - clip.z * 0.5f;
                mRect.y = clip.y - clip.w * 0.5f;
                mRect.width = clip.z;
                mRect.height = clip.w;
            }
        }
        else if (widgetContainer != null)
        {
            Transform t = widgetContainer.cachedTransform;
            Vector3 scale = t.localScale;
            Vector3 localPos = t.localPosition;
            Vector3 size = widgetContainer.relativeSize;
            Vector3 offset = widgetContainer.pivotOffset;
            // The pivot offset is shifted down by one and scaled by the widget's on-screen size to
            // find the rectangle's corner relative to the widget's local position.
            offset.y -= 1.0f;
            offset.x *= widgetContainer.relativeSize.x * scale.x;
            offset.y *= widgetContainer.relativeSize.y * scale.y;

            mRect.x = localPos.x + offset.x;
            mRect.y = localPos.y + offset.y;
            mRect.width = size.x * scale.x;
            mRect.height = size.y * scale.y;
        }
        else
        {
            // No panel or widget
            return;
        }

        // Adjust the width and height to the relative width and height
        float w = mRect.width;
        float h = mRect.height;
        Vector3 pos = _cachedTransform.localPosition;

        // Convert to screen space
        if (mRoot)
        {
            // Scales both sides by the same factor so the height becomes the root's active height
            // and the aspect ratio is kept; e.g. an 800x600 rectangle with active height 720 gives
            // a factor of 1.2, so w becomes 960 and h becomes 720.
            float pixelSize = mRoot.activeHeight / (float)h;
            w *= pixelSize;
            h *= pixelSize;
        }

        if (PositionHorizontal)
        {
            var length = w - LeftOffset - RightOffset;
            // The percentage is a 0..1 fraction of the width left after both offsets; e.g. w 960,
            // offsets 20 and 20 and a value of 0.5 give length 920 and x 20 + 460 = 480.
            pos.x = LeftOffset + length * HorizontalPositionInPercents;
        }

        if (PositionVertical)
        {
            var length = h - TopOffset - BottomOffset;

            // Vertical placement runs downward from zero: first the top offset, then the fraction
            // of the height left after both offsets, hence the negative sign.
            pos.y = - TopOffset - length * VerticalPositionInPercents; 
        }

        _cachedTransform.localPosition = pos;
    }
    // Update is called once per frame
    void Update()
    {
        // Recomputing every frame keeps the object in place when the screen size, the panel
        // clipping or the widget size changes.
        Reposition();
    }
}
