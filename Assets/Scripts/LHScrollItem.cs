/*
 * Places one entry of an `LHScrollList` under the list's moving parent and records where the entry
 * starts and ends along the scroll axis. The alignment setting and size give an offset from the
 * start point to the transform's position. The cross axis is pushed to the middle of the viewable
 * area. The item is finally moved onto the list's scroll layer together with its children.
 */
using UnityEngine;

[AddComponentMenu("LHMenu/LHScrollItem")]
public class LHScrollItem : MonoBehaviour
{
    public enum Align
    {
        TOP_LEFT, TOP_CENTER, TOP_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT
    }

    public Align align;
    
    /// <summary>
    /// Size used for alignment and for the distance to the next item. Negative values are clamped
    /// to zero in `Awake`.
    /// </summary>
    public Vector2 item_size = Vector2.zero;
    /// <summary>
    /// Extra offset applied to the position and added to the item's extent along the scroll axis.
    /// </summary>
    public Vector2 diff_pos = Vector2.zero;

    private LHScrollList _list;

    public int item_idx { get; set; }
    public Vector2 item_start_pos { get; set; }
    public Vector2 item_end_pos { get; set; }

    public void Awake()
    {
        if (item_size.x <= 0)
        {
            item_size.x = 0;
        }
        if (item_size.y <= 0)
        {
            item_size.y = 0;
        }
    }

    /// <summary>
    /// Must be called after the list's mover exists, because the item is reparented under it and
    /// positioned in its local space.
    /// </summary>
    public void setListItem(LHScrollList list,int index, Vector2 startPos)
    {
        _list = list;
        transform.parent = _list.mover.transform;
        item_idx = index;
        item_start_pos = startPos;
        Vector2 revision = Vector2.zero;
        switch(align)
        {
            case Align.TOP_LEFT: revision += new Vector2(item_size.x*0.5f, 0) ; break;
            case Align.TOP_CENTER: revision += new Vector2(0, 0) ; break;
            case Align.TOP_RIGHT: revision += new Vector2(-item_size.x * 0.5f, 0); break;
            case Align.MIDDLE_LEFT: revision += new Vector2(item_size.x * 0.5f, item_size.y*0.5f); break;
            case Align.MIDDLE_CENTER: revision += new Vector2(0, item_size.y*0.5f); break;
            case Align.MIDDLE_RIGHT: revision += new Vector2(-item_size.x * 0.5f, item_size.y*0.5f); break;
            case Align.BOTTOM_LEFT: revision += new Vector2(item_size.x * 0.5f, item_size.y*1.0f); break;
            case Align.BOTTOM_CENTER: revision += new Vector2(0, item_size.y*1.0f); break;
            case Align.BOTTOM_RIGHT: revision += new Vector2(-item_size.x * 0.5f, item_size.y*1.0f); break;
        }

        Vector2 moved = item_start_pos;

        switch(_list.orientation)
        {
            case LHScrollList.Orientation.HORIZONTAL:
                // Horizontal lists run left to right, so the item is dropped by half the viewable
                // height to sit in the middle row.
                moved.y += -list.viewable_area.y * 0.5f;
                // End lies one item width plus `diff_pos.x` to the right. A negative total is
                // clamped so the end never lies before the start.
                item_end_pos = item_start_pos+new Vector2(item_size.x + diff_pos.x, 0);
                if (item_end_pos.x < item_start_pos.x)
                {
                    item_end_pos = item_start_pos;
                }
                break;
            case LHScrollList.Orientation.VERTICAL:
                moved.x += list.viewable_area.x * 0.5f;
                // Vertical lists grow downward, so the end is below the start. For an item 80 high
                // with `diff_pos.y` 10, the end is 70 below, and it is never above the start.
                item_end_pos = item_start_pos + new Vector2(0, -item_size.y + diff_pos.y);
                if (item_end_pos.y > item_start_pos.y)
                {
                    item_end_pos = item_start_pos;
                }
                break;
        }
        // For a `TOP_LEFT` item 100 wide, `revision` is (50, 0), so the transform sits 50 left of
        // `moved`, before `diff_pos` is added.
        transform.localPosition = moved - revision+diff_pos;
        transform.localScale = Vector3.one;

        GlobalHelper.SetLayerRecursively(gameObject, _list.scroll_layer_name);
    }
}
