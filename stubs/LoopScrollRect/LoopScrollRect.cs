// Stand-in for LoopScrollRect, an outside UI package that no registry serves, written from its
// callers only (UI.LoopVerticalScrollRect and Menu.MainMenu). A scroll view over a content object
// whose children are a fixed set of rows laid out one after another; when the content moves, the
// subclass's UpdateItems moves a row from one end to the other, NewItemAtStart/NewItemAtEnd shift
// the content so the rows that stay keep their place, and the list loops without end. The project
// scrolls it from code only: BeginStartPosition, SetStartPosition, EndStartPosition.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LoopScrollRect : UIBehaviour
	{
		/// <summary>The moving object; its children are the rows. The view is this object's own rect.</summary>
		[SerializeField]
		protected RectTransform m_Content;

		protected RectTransform[] m_ScrollItem;
		protected GridLayoutGroup mGridLayout;
		protected float contentSpacing;
		protected float threshold = 100f;

		private Vector2 startPosition;
		private bool isStartPosition;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		protected LoopScrollRect() { }

		/// <summary>Extent of one row along the scroll direction, spacing included.</summary>
		protected abstract float GetSize(RectTransform item);

		/// <summary>The component of a vector along the scroll direction.</summary>
		protected abstract float GetDimension(Vector2 vector);

		/// <summary>The offset that moves a distance along the scroll direction, away from the start.</summary>
		protected abstract Vector2 GetVector(float value);

		/// <summary>Moves at most one row so the content covers the view; true when a row moved.</summary>
		protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

		protected override void OnEnable()
		{
			if (m_Content == null)
			{
				return;
			}
			mGridLayout = m_Content.GetComponent<GridLayoutGroup>();
			contentSpacing = mGridLayout != null ? GetDimension(mGridLayout.spacing) : 0f;
			m_ScrollItem = new RectTransform[m_Content.childCount];
			for (int i = 0; i < m_ScrollItem.Length; i++)
			{
				m_ScrollItem[i] = (RectTransform)m_Content.GetChild(i);
			}
			LayoutRows();
			Recycle();
		}

		/// <summary>Scrolling from code starts from where the content is now.</summary>
		public void BeginStartPosition()
		{
			startPosition = m_Content.anchoredPosition;
			isStartPosition = true;
		}

		/// <summary>Puts the content at the start position plus offset, then recycles rows.</summary>
		public void SetStartPosition(Vector2 offset)
		{
			if (!isStartPosition)
			{
				return;
			}
			m_Content.anchoredPosition = startPosition + offset;
			Recycle();
		}

		public void EndStartPosition()
		{
			isStartPosition = false;
		}

		/// <summary>The last row is about to move before the first: the content steps back by its size.</summary>
		protected void NewItemAtStart()
		{
			Shift(-GetVector(GetSize((RectTransform)m_Content.GetChild(m_Content.childCount - 1))));
		}

		/// <summary>The first row is about to move after the last: the content steps on by its size.</summary>
		protected void NewItemAtEnd()
		{
			Shift(GetVector(GetSize((RectTransform)m_Content.GetChild(0))));
		}

		private void Shift(Vector2 delta)
		{
			m_Content.anchoredPosition += delta;
			startPosition += delta;
		}

		/// <summary>Rows follow each other in sibling order from the content's origin.</summary>
		private void LayoutRows()
		{
			float offset = 0f;
			for (int i = 0; i < m_Content.childCount; i++)
			{
				RectTransform row = (RectTransform)m_Content.GetChild(i);
				row.anchoredPosition = GetVector(offset);
				offset += GetSize(row);
			}
		}

		private void Recycle()
		{
			for (int i = 0; i < m_ScrollItem.Length; i++)
			{
				if (!UpdateItems(ViewBounds(), ContentBounds()))
				{
					break;
				}
				LayoutRows();
			}
		}

		private Bounds ViewBounds()
		{
			Rect view = ((RectTransform)transform).rect;
			return new Bounds(new Vector3(view.x + view.width * 0.5f, view.y + view.height * 0.5f, 0f), new Vector3(view.width, view.height, 0f));
		}

		/// <summary>The rows' extent in the view's space, from the content's origin along the scroll direction.</summary>
		private Bounds ContentBounds()
		{
			float total = 0f;
			for (int i = 0; i < m_Content.childCount; i++)
			{
				total += GetSize((RectTransform)m_Content.GetChild(i));
			}
			Vector2 start = m_Content.anchoredPosition;
			Vector2 end = start + GetVector(total);
			Vector2 size = end - start;
			return new Bounds((start + end) * 0.5f, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f));
		}
	}
}
