// Stand-in for the EZGUI toolkit: the arguments of a drag-and-drop event (no drag and drop runs here).
public struct EZDragDropParams
{
}
