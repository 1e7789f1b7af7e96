using UnityEngine;

/// <summary>
/// Vertical scroll filled from its delegate: one item per index, stacked downward under this
/// object, each as tall as the delegate's item bounds, the first at local y 0.
/// </summary>
public class DynamicScrollableArea : MonoBehaviour
{
    /// <summary>
    /// Supplies the items of a dynamic scrollable area.
    /// </summary>
    public abstract class DynamicScrollableAreaDelegate : MonoBehaviour
    {
        public abstract int getItemsCount();

        /// <summary>
        /// A new item object; called once per item.
        /// </summary>
        public abstract GameObject getScrollableAreaItemTemplate();

        public abstract Vector3 getScrollableAreaItemBoundsMin();

        public abstract Vector3 getScrollableAreaItemBoundsMax();

        /// <summary>
        /// Fills the item at index; it may replace the object.
        /// </summary>
        public abstract void updateScrollableAreaItem(ref GameObject obj, int index);
    }

    [SerializeField]
    private DynamicScrollableAreaDelegate m_delegate;

    private void Start()
    {
        float itemHeight = m_delegate.getScrollableAreaItemBoundsMax().y - m_delegate.getScrollableAreaItemBoundsMin().y;
        int count = m_delegate.getItemsCount();

        for (int i = 0; i < count; i++)
        {
            GameObject item = m_delegate.getScrollableAreaItemTemplate();
            item.transform.parent = transform;
            item.transform.localPosition = new Vector3(0f, -i * itemHeight, 0f);
            m_delegate.updateScrollableAreaItem(ref item, i);
        }
    }
}
