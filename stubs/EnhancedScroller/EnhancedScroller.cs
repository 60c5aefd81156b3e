// Stand-in for EnhancedScroller (global namespace), a recycling list view: a small working
// replacement that asks its delegate for the cells and builds every one of them, stacked from
// the top under the scroller's own transform (no recycling).
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IEnhancedScrollerDelegate
{
    int GetNumberOfCells(EnhancedScroller scroller);
    float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
    EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
}

public class EnhancedScrollerCellView : MonoBehaviour { }

public class EnhancedScroller : MonoBehaviour
{
    [NonSerialized] List<EnhancedScrollerCellView> cells = new List<EnhancedScrollerCellView>();

    public IEnhancedScrollerDelegate Delegate { get; set; }

    /// <summary>Drops the cells built before and builds one cell per item of the delegate.</summary>
    public void ReloadData()
    {
        foreach (var c in cells) if (c != null) Destroy(c.gameObject);
        cells.Clear();
        if (Delegate == null) return;
        float offset = 0;
        int count = Delegate.GetNumberOfCells(this);
        for (int i = 0; i < count; i++)
        {
            float size = Delegate.GetCellViewSize(this, i);
            var cell = Delegate.GetCellView(this, i, i);
            if (cell == null) continue;
            cell.transform.SetParent(transform, false);
            cell.transform.localPosition = new Vector3(0, -offset, 0);
            var rt = (RectTransform)cell.transform;
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, size);
            cell.gameObject.SetActive(true);
            cells.Add(cell);
            offset += size;
        }
    }

    /// <summary>A new cell made from the prefab, under the scroller.</summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
    {
        return Instantiate(cellPrefab, transform);
    }
}
