/// <summary>
/// Gives an object a single Reset call, with no arguments or result.
/// </summary>
public interface IReset
{
	void Reset();
}
