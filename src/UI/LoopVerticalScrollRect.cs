/*
 * Vertical form of the base recycling scroll rect. It measures each row along y, turns a scalar
 * offset into a downward vector, and compares the content's top edge with the view's top edge to
 * add an item at the start or at the end. After each add it also rotates the sibling order of the
 * items in m_ScrollItem by one place.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        public LoopVerticalScrollRect() : base() { }

        /// <summary>
        /// The body is empty and does not call base.Awake, so the base class's Awake work does not
        /// run for this class.
        /// </summary>
        protected override void Awake()
        {
        }

        /// <summary>
        /// Row extent is spacing plus the grid cell height, or the item's preferred height when
        /// there is no grid layout.
        /// </summary>
        protected override float GetSize(RectTransform item)
        {
            float size = contentSpacing;
            if (mGridLayout != null)
            {
                size += mGridLayout.cellSize.y;
            }
            else
            {
                size += LayoutUtility.GetPreferredHeight(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            // Negates the value because UI y grows upward, so an offset of 5 becomes (0, -5).
            return new Vector2(0, -value);
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // Adds at the start once the content top is less than threshold/2 above the view top.
            // With threshold 100, view top 0 and content top 40: 40 - 50 = -10 < 0.
            if (contentBounds.max.y - threshold * 0.5f < viewBounds.max.y)
            {
                NewItemAtStart();
                changed = true;
                // Finds the item whose sibling index is last (Length - 1) and moves it to index 0.
                // The break means only one item moves.
                for (int i = 0; i < m_ScrollItem.Length; ++i)
                {
                    if (m_ScrollItem[i].transform.GetSiblingIndex() == m_ScrollItem.Length - 1)
                    {
                        m_ScrollItem[i].transform.SetSiblingIndex(0);
                        break;
                    }
                }
            }
            else if (contentBounds.max.y - threshold * 1.5f > viewBounds.max.y)
            {
                NewItemAtEnd();
                changed = true;
                // This loop is the mirror of the one above: the first sibling is moved to the last
                // index.
                for (int i = 0; i < m_ScrollItem.Length; ++i)
                {
                    if (m_ScrollItem[i].transform.GetSiblingIndex() == 0)
                    {
                        m_ScrollItem[i].transform.SetSiblingIndex(m_ScrollItem.Length - 1);
                        break;
                    }
                }
            }
            return changed;
        }
    }
}
