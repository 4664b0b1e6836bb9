/// <summary>
/// Gives an object a single yes-or-no query, IsTrue, with no arguments.
/// </summary>
public interface ICheck
{
	bool IsTrue();
}
