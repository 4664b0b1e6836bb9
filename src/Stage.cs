/*
 * Holds a stage's id, alias, name and saved state in PrefsManager.
 */
using UnityEngine;
using System.Text;

public class Stage
{
    private const string stageAllias = "Stage_";

    public int id;
    public string name;
    public State state;

    public string alias;

    PrefsManager prefs;

    public Stage(int id, string alias)
    {
        this.id = id;
        this.alias = alias;

        InitVariables();

        prefs = Singleton<PrefsManager>.Inst;
    }

    private void InitVariables()
    {
        var sb = new StringBuilder();

        // Example: id 3 gives "Stage_03" and id 12 gives "Stage_12".
        if (id < 10)
        {
            sb.Append("0");
        }
        sb.Append(id);

        sb.Insert(0, stageAllias);

        name = sb.ToString();
    }

    public void ReadState()
    {
        state = prefs.GetStageState(this);

        // Stage 1 is unlocked and saved if its stored state is below Available.
        if (id == 1 && state < State.Available)
            Unlock();
    }

    public void Unlock()
    {
        state = State.Available;

        prefs.SetStageState(this, state);
    }
}
