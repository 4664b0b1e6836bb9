/// <summary>
/// Saved state of a level or stage. Prefs store the int; a stored 0 reads back as Locked.
/// </summary>
public enum State
{
	Missed = 0,
	Locked = 1,
	Available = 2,
	Unlocked = Available,
	Completed = 3
}
