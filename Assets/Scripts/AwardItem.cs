/*
 * One row of the award list: it shows the award name and, when touched, passes its data and its
 * own transform to the callback from setData, so setData must run before any touch.
 */
using UnityEngine;

public class AwardItem : MonoBehaviour
{

    public SpriteText txt_name;

    public delegate void AwardItemDelegate(NwDataAwardList data, Transform transform);

    private NwDataAwardList _data;

    private AwardItemDelegate _delegate;

    public void setData(NwDataAwardList data, AwardItemDelegate del)
    {
        txt_name.Text = data.name;
        _delegate = del;
        _data = data;
    }

    private void touchMe()
    {
        _delegate(_data, transform);
    }
}
