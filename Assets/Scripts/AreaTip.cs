/*
 * Shows one area as a title image, with an optional "new" animation, and on tap either expands it
 * into one child tip per sub-area or asks the owner to release them. setData must run first,
 * because it stores the area data and the three callbacks that setSubArea and cb_pushMain use.
 * Whether the tip is expanded is held only by _sub_areas being non-null. cb_pushMain calls the
 * main callback and builds the children when it is null; otherwise it only calls the release
 * callback and leaves the call to releaseSubArea to the owner.
 */
using UnityEngine;

public class AreaTip : MonoBehaviour
{
    private AreaTipMainDelegate _main_delegate;
    private AreaTipSubDelegate _sub_delegate;
    private AreaTipReleaseDelegate _release_delegate;
    public LHSimpleSprite main_area_sprite;
    public LHText main_text;
    public AreaSubTip base_sub_area;
    public Animation new_label_anim;

    public delegate void AreaTipMainDelegate(int index);

    public delegate void AreaTipSubDelegate(long index, bool isStory);

    public delegate void AreaTipReleaseDelegate();
    private NwSDataArea _area_data;

    private AreaSubTip[] _sub_areas;

    private int _index;
    public void setData(NwSDataArea data, int index, AreaTipMainDelegate mainDel, AreaTipSubDelegate subDel, AreaTipReleaseDelegate releaseDel)
    {
        _area_data = data;

        _main_delegate = mainDel;
        _sub_delegate = subDel;
        _release_delegate = releaseDel;

        _index = index;

        Texture2D t = LoadTextureManager.getTexture(LoadTextureManager.TextureType.AREA_TITLE_IMG, (int)data.element);
        // The texture is drawn at 70% of its pixel size, so a 400x100 image is shown as 280x70.
        main_area_sprite.SetTexture(t, (float)t.width * 0.7f, (float)t.height * 0.7f);
        main_area_sprite.GetComponent<Renderer>().enabled = true;

        if (data.new_flag)
        {
            // This line runs only when new_flag is true, so it always enables the renderer; when
            // the flag is false the label keeps whatever visibility it already had.
            new_label_anim.GetComponent<Renderer>().enabled = data.new_flag;
            new_label_anim.Play();
        }
    }

    public void setSubArea()
    {
        int len = _area_data.sub_areas.Length;
        _sub_areas = new AreaSubTip[len];

        for (int i = 0; i < len; i++)
        {
            // Each child is cloned from base_sub_area, parented to this tip at local origin, and
            // given the parent area's element and the sub-area callback.
            _sub_areas[i] = Instantiate(base_sub_area) as AreaSubTip;
            _sub_areas[i].transform.parent = gameObject.transform;
            _sub_areas[i].transform.localPosition = Vector3.zero;
            _sub_areas[i].setData(_area_data.sub_areas[i], (int)_area_data.element, _sub_delegate);
        }
    }

    public void releaseSubArea()
    {
        foreach (AreaSubTip tip in _sub_areas)
        {
            Destroy(tip.gameObject);
        }
        // Clearing the array after destroying the children is what makes the next cb_pushMain
        // expand the tip again instead of releasing it.
        _sub_areas = null;
    }

    protected void cb_pushMain()
    {
        if (_sub_areas != null)
        {
            _release_delegate();
        }
        else
        {
            _main_delegate(_index);
            setSubArea();
        }
    }
}
