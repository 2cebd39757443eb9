/// <summary>
/// An item that holds read-write prev and next references, both of type T.
/// </summary>
public interface IEZLinkedListItem<T>
{
	T prev { get; set; }
	T next { get; set; }
}
