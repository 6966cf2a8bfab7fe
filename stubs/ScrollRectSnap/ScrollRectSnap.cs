// Stands in for the ScrollRectSnap package (ScrollRectSnapSpace.ScrollRectSnap): a horizontal list whose item nearest the centre is selected.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ScrollRectSnapSpace
{
	public class ScrollRectSnap : MonoBehaviour
	{
		public RectTransform itemHolderRectTransform;
		public GameObject scrollPanel;
		public GameObject[] items;
		public Vector2 padding;
		public float selectedItemZposition;

		public event Action OnInitialized;
		public event Action<GameObject> OnSelect;
		public event Action OnPanelSelect;
		public event Action<GameObject> OnDeselect;

		Vector3 itemScale;
		bool laidOut;
		GameObject selected;

		public static ScrollRectSnap Create(List<GameObject> prefabs, Canvas canvas, Vector3 itemScale, ref List<GameObject> list)
		{
			GameObject root = new GameObject("ScrollRectSnap");
			root.transform.SetParent(canvas.transform, false);
			ScrollRectSnap snap = root.AddComponent<ScrollRectSnap>();
			GameObject holder = new GameObject("itemHolder", typeof(RectTransform));
			holder.transform.SetParent(root.transform, false);
			snap.itemHolderRectTransform = (RectTransform)holder.transform;
			snap.scrollPanel = new GameObject("scrollPanel", typeof(RectTransform));
			snap.scrollPanel.transform.SetParent(holder.transform, false);
			snap.items = prefabs.ToArray();
			snap.itemScale = itemScale;
			list = new List<GameObject>(prefabs);
			return snap;
		}

		void Update()
		{
			if (!laidOut)
			{
				laidOut = true;
				for (int i = 0; i < items.Length; i++)
				{
					Transform t = items[i].transform;
					t.SetParent(scrollPanel.transform, false);
					items[i].SetActive(true);
					t.localScale = itemScale;
					t.localPosition = new Vector3(i * padding.x, 0, 0);
				}
				if (OnInitialized != null)
					OnInitialized();
			}

			float panelX = scrollPanel.transform.localPosition.x;
			GameObject nearest = null;
			float best = float.MaxValue;
			foreach (GameObject item in items)
			{
				float d = Math.Abs(item.transform.localPosition.x + panelX);
				if (d < best)
				{
					best = d;
					nearest = item;
				}
			}
			foreach (GameObject item in items)
			{
				Vector3 p = item.transform.localPosition;
				p.z = item == nearest ? -selectedItemZposition : 0;
				item.transform.localPosition = p;
			}
			if (nearest == selected)
				return;
			if (selected != null && OnDeselect != null)
				OnDeselect(selected);
			selected = nearest;
			if (OnSelect != null)
				OnSelect(nearest);
			if (OnPanelSelect != null)
				OnPanelSelect();
		}
	}
}
