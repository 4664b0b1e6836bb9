/*
 * Turns numeric level and stage ids into display strings and names. Ids are zero-padded, levels
 * map to stages by integer division, and the Roman numeral lookup covers only 1 to 10.
 */
using UnityEngine;
using DG.Tweening;


public class ExtraManager : Singleton<ExtraManager> {

    public const string levelAllias = "Level_";
    public const string stageAllias = "Stage_";


    public string GetRomanIdById( int levelId ) {
        switch( levelId ) {

            case 1:
                return "I";

            case 2:
                return "II";

            case 3:
                return "III";

            case 4:
                return "IV";

            case 5:
                return "V";

            case 6:
                return "VI";

            case 7:
                return "VII";

            case 8:
                return "VIII";

            case 9:
                return "IX";

            case 10:
                return "X";

            // Any id outside 1 to 10, including 0 and negatives, returns null.
            default:
                return null;
        }
    }

    public string GetLevelNameById( int levelId ) {
        return levelAllias + GetLevelIdStrById( levelId );
    }

    public string GetLevelIdShortStrById( int levelId ) {
        // "00" pads to at least two digits: 7 gives "07", and 123 stays "123".
        return string.Format( "{0:00}", levelId );
    }

    public string GetLevelIdStrById( int levelId ) {
        // Three-digit padding, so GetLevelNameById(7) gives "Level_007".
        return string.Format( "{0:000}", levelId );
    }

    public string GetStageIdStr( int stageId ) {
        return string.Format( "{0:00}", stageId );
    }

    public string GetStageNameById( int stageId ) {
        return string.Format( "{0}{1}", stageAllias, GetStageIdStr( stageId ) );
    }

    public string GetStageNameByLevelId( int levelId ) {
        return stageAllias + GetStageIdStrByLevelId( levelId );
    }

    public string GetStageIdStrByLevelId( int levelId ) {
        int stageId = GetStageIdByLevelId( levelId );
        return GetStageIdStr( stageId );
    }

    public int GetStageIdByLevelId( int levelId ) {
        // Groups consecutive levels into stages. With 10 levels per stage, levels 1 to 10 give
        // (0..9)/10 + 1 = 1, and level 11 gives 10/10 + 1 = 2.
        return ((levelId-1) / Const.levelsPerStageCount) + 1;
    }

}
