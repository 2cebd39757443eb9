/// <summary>
/// Every EZDragDropEvent arrives through parms, so new fields need no signature change.
/// </summary>
public delegate void EZDragDropDelegate( EZDragDropParams parms );
/// <summary>
/// Members take values 0 to 6 in declaration order; reordering changes them.
/// </summary>
public enum EZDragDropEvent // event semantics
{
    Begin,  // Dispatched to control being dragged on drag begin
    Update, // Dispatched to control being dragged every frame as it is being dragged
    DragEnter,  // MouseOver events dispatched to the DragOver() and DropOut() functions
    DragExit,
    Cancelled,  // Dispatched to control being dragged if drag is cancelled
    CancelDone, // Dispatched to control being dragged when the drag cancellation is completed
    Dropped, // Dispatched to control being dragged when dropped
}
