using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Vertical scroll that fills itself from its delegate: items are stacked downward under the
/// content transform, the first one at the delegate's start offset. The scroll's own transform is
/// the top of the visible area, and content local y 0 shows the top of the list.
/// </summary>
public class StaticScrollArea : MonoBehaviour
{
    /// <summary>
    /// Supplies the items of a static scroll area, one template per call, until
    /// getIsScrollContentFull() turns true.
    /// </summary>
    public abstract class StaticScrollAreaDelegate : MonoBehaviour
    {
        /// <summary>
        /// One item to place: the object and the height it takes in the list.
        /// </summary>
        public class ItemTemplate
        {
            public GameObject item;
            public float itemStride;
        }

        /// <summary>
        /// Builds the item at index; called with 0, 1, 2, ... after reset().
        /// </summary>
        public abstract ItemTemplate getScrollableAreaItemTemplate(int index);

        public abstract float getScrollBetweenObjectsOffset();

        public abstract float getScrollStartOffset();

        public abstract float getScrollEndOffset();

        /// <summary>
        /// True once no more items are to be asked for.
        /// </summary>
        public abstract bool getIsScrollContentFull();

        /// <summary>
        /// Height of the visible area below scrollTopPosition, in world units.
        /// </summary>
        public abstract float getVisibleAreaLength(Transform scrollTopPosition);

        /// <summary>
        /// Starts the list again from its first item.
        /// </summary>
        public abstract void reset();
    }

    [SerializeField]
    private StaticScrollAreaDelegate m_delegate;

    [SerializeField]
    private Transform m_content;

    private List<GameObject> m_items = new List<GameObject>();

    private float m_contentLength;

    private void Start()
    {
        reFillScroll();
    }

    /// <summary>
    /// Destroys the placed items, resets the delegate and asks it for items from index 0 until it
    /// reports the content full. Each item's top sits at start offset + the strides and
    /// between-objects offsets of the items above it; the content goes back to the top.
    /// </summary>
    public void reFillScroll()
    {
        foreach (GameObject item in m_items)
        {
            Destroy(item);
        }
        m_items.Clear();

        m_delegate.reset();

        float position = m_delegate.getScrollStartOffset();
        float betweenOffset = m_delegate.getScrollBetweenObjectsOffset();
        int index = 0;

        while (!m_delegate.getIsScrollContentFull())
        {
            StaticScrollAreaDelegate.ItemTemplate template = m_delegate.getScrollableAreaItemTemplate(index);

            if (index > 0)
            {
                position += betweenOffset;
            }

            template.item.transform.parent = m_content;
            template.item.transform.localPosition = new Vector3(0f, -position, 0f);
            m_items.Add(template.item);

            position += template.itemStride;
            index++;
        }

        m_contentLength = position + m_delegate.getScrollEndOffset();

        Vector3 contentPosition = m_content.localPosition;
        contentPosition.y = 0f;
        m_content.localPosition = contentPosition;
    }

    /// <summary>
    /// Moves the content so that the content-local y given is in the middle of the visible area,
    /// kept between the top and the bottom of the list.
    /// </summary>
    public void centerToPosition(float position)
    {
        float visibleLength = m_delegate.getVisibleAreaLength(transform);

        Vector3 contentPosition = m_content.localPosition;
        contentPosition.y = Mathf.Clamp(-position - visibleLength / 2f, 0f, Mathf.Max(0f, m_contentLength - visibleLength));
        m_content.localPosition = contentPosition;
    }
}
