/// <summary>
/// Gives an object a single BreakDragging call, with no arguments or result.
/// </summary>
public interface IDragBreakDragging
{
	void BreakDragging();
}
