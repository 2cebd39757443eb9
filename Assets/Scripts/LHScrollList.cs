using UnityEngine; // Camera, Transform, GameObject, BoxCollider.
using System.Collections; // IEnumerator.
using System.Collections.Generic; // Generics.

[AddComponentMenu("LHMenu/LHScrollList")]
public class LHScrollList : MonoBehaviour
{
  // ******************************
  // ****** Callbacks *************
  // ******************************
  private DefaultCallback _overFlickDelegate; // Delegate of call back function when overflick.
  
  // ************************
  // ****** Inspector  ******
  // ************************
  public Orientation orientation; // Display direction.
  public TouchManager touch_manager; // Attached TouchManager obejct.
  public LHScrollBar scroll_bar; // Object of LHScrollBar.
  public float item_space; // The space between items.
  public float extra_start_spacing; // The space before the first item.
  public float extra_end_spacing; // the space after the last item. 

  // ****************************
  // ****** Private values ******
  // ****************************
  private LHScrollBar _scroll_bar; // Instantiated LHScrollBar object.
  
  private LHScrollCamera _scroll_camera; // LHScrollCamera component.
  
  // Dictionary of LHScrollItem objects. Key is index number. The order is not guaranteed.
  private Dictionary<int, LHScrollItem> _scroll_items = new Dictionary<int, LHScrollItem>(); 
  
  private ArrayList _item_indexes = new ArrayList(); // Index numbers of LHScrollItem objects. The order is the order to display.
  private int _item_num; // The number of items to display.
  private int _next_key; // Key for the next added item.
  private bool _is_scroll_enabled; // If there are items more than window size, scroll is enabled.
  
  // The value that stands for the size of the displaying item.
  // Width if Orientation is horizontal, height if Orientation is vertical.
  private float _item_size; 
  
  private int _target_index = -1; // The index number of the target item.
  private float _scroll_start_pos; // The scroll position of the start edge.
  private float _scroll_end_pos; // The scroll position of the end edge.
  private float _camera_pos; // Scroll camera position.
  private bool _is_end_target; // Whether using the end of the item or not.
  private bool _is_touch; // Whether the user is touching the list or not.
  private bool _is_changed; // Whether having changed or not.
  private float _flick_time_prog; // How long was flicked.
  private Rect _scroll_rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
  private ArrayList _move_tracks = new ArrayList(); // List of the displacement of a flick.
  private bool _is_automove; // Whether moving the camera automatically.
  private bool _is_start_rebound; // Whether the camera is moved to it's start position.
  private bool _is_end_rebound; // Whether the camera is moved to it's end position.
  
  
  private Vector3 _prev_pos {get; set;}  // Previous position of the object.
  private Vector2 _center_pos {get; set;}  // The position of the menu center.
  private float _velocity; // The velocity of scolling.
  private float _accelerate; // The acceleration of scolling.
  private float _init_accelerate; // The first acceleration of a flick.
  
  // Parameters.
  private float _flick_effect_time = 0.1f; // The parameter of flick sensror.
  private int _flick_track_num = 3; // The parameter of flick sensror.
  private float _drag_move_rate = 1.0f; // The parameter of a drag motion.
  private float _flick_move_rate = 8.0f; // The parameter of a flick motion.
  private float _flick_resist_rate = 0.5f; // The reduction ratio of acceleration.
  private float _rebound_resist_rate = 25.0f; // The parameter of a rebound motion.
  private float _extra_flick_dist = 200.0f; // The maximum overflicking distance.
  
  // ****************************************
  // ****** Inspector / Public values  ******
  // ****************************************
  
  // The size of the area the user can see.
  public Vector2 viewable_area = Vector2.zero; 
  
  // The layer name of ScrollList.
  public readonly string scroll_layer_name = "LHScroll";
  
  // ****************************************
  // ****** Public values / Get & Set  ******
  // ****************************************
  
  // Transform component of moving destination. Move this object not the list object.
  public Transform mover {get; private set;}
  // Whether the ScrollList is ready or not. This value will be true after initialization.
  public bool is_ready {get; set;}
  // Window scroll position. Range is 0.0f ~ 1.0f.
  public float scroll_pos {get {return _getScrollPos(_camera_pos);}}
  // Whether activation is enabled or not.
  public bool is_enabled {
    set {
      touch_manager.setEnabled(value);
      if(_scroll_camera != null) {
        _scroll_camera.isEnabled(value);
      }
    }
  }

  /// <summary>
  /// Runs once GameController is ready. Touch input is enabled only if _init reached its end and
  /// set is_ready; otherwise the list stays inert.
  /// </summary>
  private IEnumerator Start()
  {
    while (!GameController.is_ready) yield return 0;
    this._init();
    
    if (!is_ready) yield break;
    this.touch_manager.setEnabled(true);
  }
  
  private void LateUpdate()
  {
    // The order matters. The touch rect and camera follow a moved transform first, then items are
    // laid out again, then the camera is driven.
    if (this.transform.position != this._prev_pos) this._updateScrollPosition();
    // _reCalcItems does nothing while an automatic move runs, so _is_changed stays true and the
    // layout is retried every frame until the move ends.
    if (this._is_changed) this._reCalcItems();
    
    if (!this._is_scroll_enabled) return;
    if (this._is_touch) this._saveCameraPos();
    else this._updateCamera();
  } // LateUpdate.

  /// <summary>Initialize the settings.</summary>
  private void _init()
  {
    Vector3 cam_pos = Camera.main.transform.position;
    this._prev_pos = this.transform.position;
    // Centre of the viewport relative to the main camera. X adds half the window width and y
    // subtracts half the height, because y grows upward.
    this._center_pos = new Vector2(
      this._prev_pos.x - cam_pos.x + GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f,
      this._prev_pos.y - cam_pos.y - GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f);
    
    Transform camera = this.transform.Find("Camera");
    // Without a "Camera" child holding LHScrollCamera, init stops here. Then is_ready stays false
    // and mover and the scroll bar are never created.
    if (camera == null) return;
    this._scroll_camera = camera.gameObject.GetComponent<LHScrollCamera>();
    if (this._scroll_camera == null) return;
    this._scroll_camera.initCamera(this, this.viewable_area, this._center_pos);
    
    this.mover = new GameObject("Mover").transform;
    this.mover.parent = this.transform;
    this.mover.localPosition = Vector3.zero;
    this.mover.localScale = Vector3.one;
    
    this._setBlocker();
    this._setScrollRect();
    
    if (this.scroll_bar != null)
    {
      this._scroll_bar = Instantiate(this.scroll_bar) as LHScrollBar;
      this._scroll_bar.transform.parent = this._scroll_camera.transform;
      this._scroll_bar.bar_default_pos = new Vector3(
        this.viewable_area.x * 0.5f,
        this.viewable_area.y * 0.5f,
        100.0f
      );
      this._scroll_bar.hide();
    }
    this.is_ready = true;
  }

  // ***********************
  // ****** Set values *****
  // ***********************
  
  /// <summary>Add the new LHScrollItem object.</summary>
  /// <param name='item'>LHScrollItem object to add.</param>
  /// <param name='insertIndex'>Insert index.</param>
  public void addItem(LHScrollItem item, int insertIndex = -1)
  {
    if (item == null) return;
    // A negative or too-large insertIndex appends the item at the end.
    if (insertIndex < 0 || this._item_num < insertIndex) insertIndex = this._item_num;
    // Keys come from a counter that only clearList resets. A key stays fixed, while its display
    // position in _item_indexes shifts as items are inserted or removed.
    this._scroll_items.Add(this._next_key, item);
    this._item_indexes.Insert(insertIndex, this._next_key);
    this._next_key ++;
    this._item_num ++;
    this._is_changed = true;
  } // addItem.
  
  /// <summary>Remove the LHScrollItem object.</summary>
  /// <param name='index'>Index of the LHScrollItem object to remove.</param>
  public void removeItem(int index)
  {
    if (index < 0 || this._item_num <= index) return;
    // index is a display position and is turned into a dictionary key through _item_indexes.
    LHScrollItem item = this._scroll_items[(int)this._item_indexes[index]];
    Destroy(item.gameObject);
    int key = (int)this._item_indexes[index];
    this._scroll_items.Remove(key);
    this._item_indexes.RemoveAt(index);
    this._item_num --;
    this._is_changed = true;
  } // removeItem.
  
  /// <summary>Set the delegate called when the list is over flicked.</summary>
  /// <param name='del'>Delegate function.</param>
  public void setOverCallBack(DefaultCallback del)
  {
    this._overFlickDelegate = del;
  } // setOverCallBack.
  
  /// <summary>Move the camera.</summary>
  /// <param name='moveDist'>Movement.</param>
  public void moveCamera(Vector2 moveDist = default(Vector2))
  {
    // With the default zero vector this re-clamps the current position and refreshes _camera_pos
    // and the scroll bar without moving.
    Vector3 cam_pos = this._scroll_camera.transform.localPosition + new Vector3(moveDist.x, moveDist.y);
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        this._camera_pos = cam_pos.x;
        break;
      }
      case Orientation.VERTICAL: {
        // Vertical lists lie along negative y, so the position is negated. _camera_pos then grows
        // as the list scrolls in either orientation.
        this._camera_pos = -cam_pos.y;
        break;
      }
    }
    // Over flick.
    if (this._is_scroll_enabled)
    {
      // The camera may go past either edge by at most _extra_flick_dist (200). The end side calls
      // the delegate on every call that hits the limit; the start side never does.
      float out_flick_pos = this._getOutOfFlickPos(this._camera_pos);
      if (out_flick_pos < 0.0f)
      { // start side.
        this._camera_pos = this._scroll_start_pos - this._extra_flick_dist;
        this._accelerate = 0.0f;
      }
      else if (out_flick_pos > 0.0f)
      { // end side.
        this._camera_pos = this._scroll_end_pos + this._extra_flick_dist;
        this._accelerate = 0.0f;
        if (this._overFlickDelegate != null) this._overFlickDelegate();
      }
    }
    // Rebounds.
    if (this._is_start_rebound && this._camera_pos > this._scroll_start_pos)
    {
      this._camera_pos = this._scroll_start_pos;
      this._is_automove = false;
    }
    else if (this._is_end_rebound && this._scroll_end_pos > this._camera_pos)
    {
      this._camera_pos = this._scroll_end_pos;
      this._is_automove = false;
    }
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        this._scroll_camera.transform.localPosition = new Vector3(this._camera_pos, cam_pos.y, cam_pos.z);
        break;
      }
      case Orientation.VERTICAL: {
        this._scroll_camera.transform.localPosition = new Vector3(cam_pos.x, -this._camera_pos, cam_pos.z);
        break;
      }
    }
    if (this.scroll_bar != null) this._scroll_bar.setData(this._camera_pos - this._scroll_start_pos);
  } // moveCamera.
  
  /// <summary>Set the size of the area window can see.</summary>
  /// <param name='areaSize'>The size (width and height) of the area.</param>
  public void setViewableArea(Vector2 areaSize)
  {
    // Before init this returns without storing areaSize.
    if (this._scroll_camera == null) return;
    
    this.viewable_area = areaSize;
    this._scroll_camera.setCameraSize(this.viewable_area);
    this._setBlocker();
    this._setScrollRect();
    this._is_changed = true;
    if (this.scroll_bar != null) this._scroll_bar.bar_default_pos = new Vector3(
      this.viewable_area.x * 0.5f,
      this.viewable_area.y * 0.5f,
      100.0f
    );
  } // setViewableArea.
  
  /// <summary>Remove all items.</summary>
  public void clearList()
  {
    foreach (var item in this._scroll_items.Values)
    {
      Destroy(item.gameObject);
    }
    this._scroll_items.Clear();
    this._item_indexes.Clear();
    this._move_tracks.Clear();
    this._resetAutoMove();
    this._item_num = 0;
    this._next_key = 0;
    this._item_size = 0.0f;
    this._is_touch = false;
    this._is_scroll_enabled = false;
    this._camera_pos = 0.0f;
    this._target_index = -1;
  } // clearList.
  
  /// <summary>Set the target index.</summary>
  /// <param name='index'>Target index.</param>
  public void setTarget(int index)
  {
    // An out-of-range index is ignored. A valid one cancels any rebound or automatic move. It is
    // applied by _setCamera at the next layout, which runs only when the list is marked changed.
    if (0 <= index && index < this._item_num)
    {
      this._is_start_rebound = false;
      this._is_end_rebound = false;
      this._is_automove = false;
      this._target_index = index;
    }
  } // setTarget.
  
  /// <summary>Set the target index of base point is the start.</summary>
  /// <param name='index'>Target index.</param>
  public void setStartTarget(int index)
  {
    // The flag is set even when setTarget rejects the index.
    this._is_end_target = false;
    this.setTarget(index);
  } // setStartTarget.
  
  /// <summary>Set the target index of base point is the end.</summary>
  /// <param name='index'>Target index.</param>
  public void setEndTarget(int index)
  {
    this._is_end_target = true;
    this.setTarget(index);
  } // setEndTarget.
  
  /// <summary>Show the camera.</summary>
  public void show()
  {
    this._scroll_camera.show();
  }
  
  /// <summary>Hide the camera.</summary>
  public void hide()
  {
    this._scroll_camera.hide();
  }
  
  /// <summary>Initial touch.</summary>
  protected void touch(Vector2 touchPos)
  {
    // Flick samples are dropped on every touch, even one outside the list.
    this._move_tracks.Clear();
    
    if (!this._is_scroll_enabled) return;
    // Only a touch inside the viewport rect starts a drag and stops the automatic move.
    if (GlobalHelper.CheckJudgePos(touchPos, this._scroll_rect))
    {
      this._is_touch = true;
      this._resetAutoMove();
    }
  } // touch.
  
  /// <summary>Touch release.</summary>
  public void release()
  {
    if (!this._is_scroll_enabled || !this._is_touch) return;
    this._is_touch = false;
    
    this._judgeFlick();
    this._judgeRebound();
  } // release.
  
  /// <summary>Drag motion.</summary>
  protected void drag(Vector2 diffPos)
  {
    if (!this._is_touch) return;
    
    Vector2 real_diff = Vector2.zero;
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        real_diff.x = diffPos.x;
        break;
      }
      case Orientation.VERTICAL: {
        real_diff.y = diffPos.y;
        break;
      }
    }
    // Negated so the content follows the finger while the camera moves the other way.
    this.moveCamera(-real_diff * this._drag_move_rate);
  }

  /// <summary>Lay out the items and recalculate the scroll range.</summary>
  private void _reCalcItems()
  {
    if (this._is_automove) return;
    this._item_size = 0.0f;
    int i = 0;
    foreach (int key in this._item_indexes)
    {
      Vector2 pos = Vector2.zero;
      LHScrollItem item = this._scroll_items[key];
      switch (this.orientation)
      {
        case Orientation.HORIZONTAL: {
          // Each item starts item_space after the previous item's end, and _item_size ends as the
          // last item's end. With item_space 10 and a first item ending at x 100, the second
          // starts at 110.
          pos.x = i > 0 ? this._item_size + this.item_space : 0.0f;
          item.setListItem(this, i, pos);
          this._item_size = item.item_end_pos.x;
          break;
        }
        case Orientation.VERTICAL: {
          pos.y = i > 0 ? -this._item_size - this.item_space : 0.0f;
          item.setListItem(this, i, pos);
          // The end y is negative, so it is negated to keep _item_size positive.
          this._item_size = -item.item_end_pos.y;
          break;
        }
      }
      i ++;
    }
    
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        // The camera centre sits half a viewport past the content edge. With width 400, extra
        // spacing 20 and _item_size 1000, start is 400*0.5-20 = 180 and end is 1000-200+20 = 820.
        this._scroll_start_pos = this.viewable_area.x * 0.5f - this.extra_start_spacing;
        this._scroll_end_pos = this._item_size - this.viewable_area.x * 0.5f + this.extra_end_spacing;
        break;
      }
      case Orientation.VERTICAL: {
        this._scroll_start_pos = this.viewable_area.y * 0.5f - this.extra_start_spacing;
        this._scroll_end_pos = this._item_size - this.viewable_area.y * 0.5f + this.extra_end_spacing;
        break;
      }
    }
    // Scrolling is on when the content plus extra spacing is at least as long as the viewport.
    this._is_scroll_enabled = (this._scroll_end_pos >= this._scroll_start_pos);
    this._setCamera();
    if (this.scroll_bar != null)
    {
      this._scroll_bar.create(
        this.viewable_area.y,
        this.viewable_area.y + this._scroll_end_pos - this._scroll_start_pos
      );
    }
    this._is_changed = false;
  }

  private void _setCamera()
  {
    if (this._item_num <= 0) return;
    // A target that is unset or out of range falls back to the first item.
    if (this._target_index < 0 || this._item_num - 1 < this._target_index) this._target_index = 0;
    Vector3 pos = this._getTargetPos(this._target_index);
    pos.z = -this._scroll_camera.camera.farClipPlane * 0.5f;
    this.mover.localPosition = this._scroll_camera.MoverPos;
    this._scroll_camera.transform.localPosition = pos;
    
    // Clamps the new position and syncs _camera_pos and the scroll bar.
    this.moveCamera();
  }

  private void _saveCameraPos()
  {
    this._flick_time_prog += Time.deltaTime;
    // One sample every 0.1/3 ≈ 0.033 s. Subtracting the interval keeps the leftover time, and at
    // most four samples are held.
    if (this._flick_time_prog < this._flick_effect_time / this._flick_track_num) return;
    this._flick_time_prog -= this._flick_effect_time / this._flick_track_num;
    if (this._move_tracks.Count > this._flick_track_num) this._move_tracks.RemoveAt(0);
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        this._move_tracks.Add(this._scroll_camera.transform.localPosition.x);
        break;
      }
      case Orientation.VERTICAL: {
        this._move_tracks.Add(-this._scroll_camera.transform.localPosition.y);
        break;
      }
    }
  }

  private LHScrollItem _getItem(int index)
  {
    if (index < 0 || this._item_num - 1 < index) return null;
    return this._scroll_items[(int)this._item_indexes[index]];
  }

  private Vector3 _getTargetPos(int index = -1)
  {
    if (this._item_num <= 0) return Vector3.zero;
    if (index < 0 || this._item_num - 1 < index) index = 0;
    LHScrollItem item = this._scroll_items[(int)this._item_indexes[index]];
    Vector3 pos = item.item_start_pos;
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        if (this._is_end_target)
        {
          // End targeting lines the item's end up with the far edge of the viewport.
          pos = new Vector3(item.item_end_pos.x - this.viewable_area.x, item.item_end_pos.y);
        }
        pos.x += this.viewable_area.x * 0.5f - this.extra_start_spacing;
        pos.y = -this.viewable_area.y * 0.5f;
        // A target past the end is clamped to the end, or to the start when scrolling is off.
        if (pos.x > this._scroll_end_pos)
        {
          if (this._is_scroll_enabled) pos.x = this._scroll_end_pos;
          else pos.x = this._scroll_start_pos;
        }
        break;
      }
      case Orientation.VERTICAL: {
        if (this._is_end_target)
        {
          pos = new Vector3(
            item.item_end_pos.x,
            this.viewable_area.y + item.item_end_pos.y
          );
        }
        pos.x = this.viewable_area.x * 0.5f;
        pos.y += -this.viewable_area.y * 0.5f + this.extra_start_spacing;
        if (-pos.y > this._scroll_end_pos)
        {
          if (this._is_scroll_enabled) pos.y = -this._scroll_end_pos;
          else pos.y = -this._scroll_start_pos;
        }
        break;
      }
    }
    return pos;
  }

  private void _judgeFlick()
  {
    if (this._move_tracks.Count <= 0) return;
    // Distance moved since the oldest sample, about 0.1 s back. Moving 30 units gives an initial
    // acceleration of 30*8 = 240.
    float move = this._camera_pos - (float)this._move_tracks[0];
    // A zero move leaves the automatic-move state as it is.
    if (move != 0.0f) this._is_automove = true;
    this._init_accelerate = move * this._flick_move_rate;
    this._accelerate = this._init_accelerate;
  }

  private void _judgeRebound()
  {
    // Past an edge, acceleration is pushed back toward the edge in proportion to the overshoot. A
    // negative overshoot at the start raises it, and a positive one at the end lowers it.
    float out_scroll_pos = this._getOutOfScrollPos(this._camera_pos); // Position limit judgement.
    if (out_scroll_pos == 0.0f) return;
    if (out_scroll_pos < 0.0f)
    {
      this._is_automove = true;
      this._is_start_rebound = true;
    }
    else if (out_scroll_pos > 0.0f)
    {
      this._is_automove = true;
      this._is_end_rebound = true;
    }
    this._accelerate -= out_scroll_pos * this._rebound_resist_rate * Time.deltaTime;
  }

  private void _updateCamera()
  {
    if (!this._is_automove) return;
    
    // Acceleration loses half of its initial value each second, so a flick reverses sign after
    // about 2 s.
    this._accelerate -= this._init_accelerate * (this._flick_resist_rate * Time.deltaTime);
    this._velocity = this._accelerate * Time.deltaTime;
    
    this._judgeRebound();
    
    Vector2 velocity = Vector2.zero;
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        velocity.x = this._velocity;
        break;
      }
      case Orientation.VERTICAL: {
        // Converted back to local y, which is the negated scroll axis.
        velocity.y = -this._velocity;
        break;
      }
    }
    this.moveCamera(velocity);
    
    // The automatic move stops once acceleration has crossed zero, unless a rebound is still
    // pulling the camera back to an edge.
    if ((this._accelerate * this._init_accelerate < 0.0f) && !this._is_start_rebound && !this._is_end_rebound)
    {
      this._is_automove = false;
    }
  }

  private void _updateScrollPosition()
  {
    if (!this.is_ready) return;
    Vector2 diff = new Vector2(
      this.transform.position.x - this._prev_pos.x,
      this.transform.position.y - this._prev_pos.y
    );
    // The centre and touch rect move by the same offset as the transform, so hit testing stays
    // aligned with what is drawn.
    this._center_pos += diff;
    this._scroll_rect.x += diff.x;
    this._scroll_rect.y += diff.y;
    this._prev_pos = this.transform.position;
    this._scroll_camera.setCameraPos(this._center_pos);
  } // _updateScrollPosition.

  private float _getScrollPos(float pos)
  {
    // 0 at the start edge and 1 at the end. Overscroll gives values outside 0..1. With start 180
    // and end 820, position 500 gives 0.5.
    float total = this._scroll_end_pos - this._scroll_start_pos;
    return (pos - this._scroll_start_pos) / total;
  } // _getScrollPos.

  private float _getOutOfScrollPos(float pos)
  {
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        // Negative before the start, positive past the end, 0 inside. Both orientations share one
        // test because vertical positions are already negated.
        if (pos < this._scroll_start_pos) return pos - this._scroll_start_pos;
        if (this._scroll_end_pos < pos) return pos - this._scroll_end_pos;
        break;
      }
      case Orientation.VERTICAL: {
        if (pos < this._scroll_start_pos) return pos - this._scroll_start_pos;
        if (this._scroll_end_pos < pos) return pos - this._scroll_end_pos;
        break;
      }
    }
    return 0.0f;
  } // _getOutOfScrollPos.

  private float _getOutOfFlickPos(float pos)
  {
    switch (this.orientation)
    {
      case Orientation.HORIZONTAL: {
        // Same as _getOutOfScrollPos, with the limits widened by _extra_flick_dist.
        if (pos < this._scroll_start_pos - this._extra_flick_dist)
        return pos - (this._scroll_start_pos - this._extra_flick_dist);
        if (this._scroll_end_pos + this._extra_flick_dist < pos)
        return pos - (this._scroll_end_pos + this._extra_flick_dist);
        break;
      }
      case Orientation.VERTICAL: {
        if (pos < this._scroll_start_pos - this._extra_flick_dist)
        return pos - (this._scroll_start_pos - this._extra_flick_dist);
        if (this._scroll_end_pos + this._extra_flick_dist < pos)
        return pos - (this._scroll_end_pos + this._extra_flick_dist);
        break;
      }
    }
    return 0.0f;
  } // _getOutOfFlickPos.

  private void _resetAutoMove()
  {
    this._velocity = 0.0f;
    this._accelerate = 0.0f;
    this._is_automove = false;
    this._is_start_rebound = false;
    this._is_end_rebound = false;
  } // _resetAutoMove.

  private void _setBlocker()
  {
    Transform blocker = this.transform.Find("Blocker");
    if (blocker != null)
    {
      BoxCollider collider = blocker.GetComponent<BoxCollider>();
      if (collider != null)
      {
        // The blocker is put on the scroll layer, centred on the viewport, and sized to cover it.
        blocker.gameObject.layer = LayerMask.NameToLayer(this.scroll_layer_name);
        blocker.localPosition = new Vector3(
          this.viewable_area.x * 0.5f,
          -this.viewable_area.y * 0.5f,
          400.0f
        );
        collider.center = Vector3.zero;
        collider.size = new Vector3(
          this.viewable_area.x,
          this.viewable_area.y,
          1.0f
        );
      }
    }
  } // _setBlocker.

  private void _setScrollRect()
  {
    // Touch rect of viewport size centred on _center_pos. _updateScrollPosition keeps it in step
    // afterwards.
    this._scroll_rect = new Rect(
      this._center_pos.x - this.viewable_area.x * 0.5f,
      this._center_pos.y - this.viewable_area.y * 0.5f,
      this.viewable_area.x,
      this.viewable_area.y
    );
  } // _setScrollRect.
  
  /// <summary>Scroll orientation.</summary>
  public enum Orientation
  {
    HORIZONTAL, 
    VERTICAL
  } // Orientation.
}
