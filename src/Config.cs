/*
 * Holds level, ad and debug settings on a singleton object named "_Config" and exposes them
 * through static properties.
 */
using UnityEngine;

public class Config : Singleton<Config>
{
    private const string instanceObjectName = "_Config";

    public int levelsCount = 0;
    public int stagesCount = 0;

    public bool disableBannerAds = false;

    [Space(5)]
    public bool debug = false;
    public int debugLevel = 0;

    private bool editLevelMode = false;
    private int editLevel = 0;

    [Space(5)]
    public bool logToConsole = false;

    public static int LevelsCount
    {
        get { return Inst.levelsCount; }
    }

    public static int StagesCount
    {
        get { return Inst.stagesCount; }
    }

    public static int AvailableStagesCount
    {
        // Ceiling division of levels by levels per stage. Example: 25 levels with 10 per stage
        // gives 24 / 10 + 1 = 3. With 0 levels, C# truncation gives -1 / 10 = 0, plus 1, so the
        // result is 1.
        get { return (Inst.levelsCount - 1) / Const.levelsPerStageCount + 1; }
    }

    public static bool DisableBannerAds
    {
        get { return Inst.disableBannerAds; }
    }

    public static bool Debug
    {
        get { return Inst.debug; }
    }

    public static int DebugLevel
    {
        get { return Inst.debugLevel; }
    }

    public static bool EditLevelMode
    {
        get { return Inst.editLevelMode; }
        set { Inst.editLevelMode = value; }
    }

    public static int EditLevel
    {
        get { return Inst.editLevel; }
        set { Inst.editLevel = value; }
    }

    public static bool LogToConsole
    {
        get { return Inst.logToConsole; }
    }

    /// <summary>
    /// Hides the base accessor so the instance is always looked up by this object name.
    /// </summary>
    public static new Config Inst
    {
        get { return Singleton<Config>.getInstance(instanceObjectName); }
    }

    public static new Config getInstance()
    {
        return Singleton<Config>.getInstance(instanceObjectName);
    }
}
