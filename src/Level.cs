/*
 * Holds one level's id, its stage, display strings and its saved state in PrefsManager.
 */
using System.Text;

public class Level
{
    private const string levelAllias = "Level_";

    public readonly int id;
    public readonly int stageId;
    public State state;

    public string idShortStr;
    public string idStr;

    public string name;

    private PrefsManager prefs;

    public Level(int id)
    {
        this.id = id;
        // Ids are 1-based and grouped by levels per stage. Example: id 10 gives 9 / 10 + 1 = 1,
        // and id 23 gives stage 3.
        this.stageId = (id - 1) / Const.levelsPerStageCount + 1;

        InitVariables();

        prefs = PrefsManager.Inst;
    }

    /// <summary>
    /// Example: id 7 gives "07", then "007", then "Level_007". Id 123 gives "123", "0123" and
    /// "Level_0123".
    /// </summary>
    private void InitVariables()
    {
        var sb = new StringBuilder();

        if (id < 10)
        {
            sb.Append("0");
        }
        sb.Append(id);

        idShortStr = sb.ToString();

        sb.Insert(0, "0");

        idStr = sb.ToString();

        sb.Insert(0, levelAllias);

        name = sb.ToString();
    }

    public void ReadState()
    {
        // Levels past Config.LevelsCount are marked Missed without reading prefs.
        if (id <= Config.LevelsCount)
        {
            state = prefs.GetLevelState(this);

            // Level 1 is unlocked and saved if its stored state is below Available. This relies on
            // the order of the State values.
            if (id == 1 && state < State.Available)
                Unlock();
        }
        else
        {
            state = State.Missed;
        }
    }

    public void Unlock()
    {
        state = State.Available;

        prefs.SetLevelState(this, state);
    }

    public void Complete()
    {
        state = State.Completed;

        prefs.SetLevelState(this, state);
    }
}
