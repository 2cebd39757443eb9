/// <summary>
/// A control with a read-write boolean Value and a read-write name.
/// </summary>
public interface IRadioButton
{
	bool Value
	{
		get;
		set;
	}

	string name
	{
		get;
		set;
	}
}
