/*
 * Builds the stage list on Awake from the configured counts. Stages past the available count are
 * marked missed, and the rest read their saved state. During this pass, the first locked stage
 * after stage 1 is unlocked if the last level of the stage before it is unlocked. Each unlocked
 * stage then has its first level unlocked. Lookups by level id ask ExtraManager for the stage id.
 */
using UnityEngine;

using Managers;

public class StagesManager : Singleton<StagesManager> {
  
  private static readonly string[] stagesAliases = new []
  {
    "Christmas Box",
    "Snow Box",
    "Toys Box",
    "Puzzle Box",
    "Season 5"
  };

  private Stage[] stages;
  public Stage[] Stages { get { return stages; } }

  private bool isNewStagesHasCheckedToUnlock;



  void Awake() {
    InitStages();
  }
  


  void InitStages() {
    stages = new Stage[Config.StagesCount];

    // Stage ids start at 1 and the array index is id-1, so stagesAliases needs at least
    // Config.StagesCount entries.
    for(int i = 1; i <= stages.Length; i++) {
      Stage stage = new Stage(i, stagesAliases[i-1]);
      
      if(i > Config.AvailableStagesCount) {
        stage.state = State.Missed;
        stage.alias = "AFTER UPDATE!";
      }
      else {
        stage.ReadState();
      }
        
      
      stages[i-1] = stage;

      //если только что отктылись новые локации
      if (!isNewStagesHasCheckedToUnlock && stage.state == State.Locked && stage.id > 1)
      {
        isNewStagesHasCheckedToUnlock = true; //в этой сесии больше не проверяем на разблокировку, до следующего запуска
        
        // With 20 levels per stage, stage 3 checks level 40 here, and the block below opens level
        // 41.
        int lastLevelInPrevStageId = (stage.id-1) * Const.levelsPerStageCount;
        Level lastLevelInPrevStage = LevelManager.Inst.GetLevel(lastLevelInPrevStageId);
        // This relies on State values being ordered, so anything at or above Unlocked counts as
        // reached.
        if (lastLevelInPrevStage.state >= State.Unlocked)
        {
          stage.Unlock();
          Log.tag("StagesManager", "New Stage ({0}) has been unlocked", stage.id);
        }
      }


      if (stage.state >= State.Unlocked)
      {
        //отктываем первый левел текущего стейджа, 
        //  - у него инфа о состоянии лежит не в специальном контейнере, а вместе со всеми левелами по порядку
        int indexFirstLevelInStage = (stage.id-1) * Const.levelsPerStageCount + 1;
        Level firstLevel = LevelManager.Inst.GetLevel(indexFirstLevelInStage);
        if (firstLevel.state < State.Unlocked)
        {
          firstLevel.Unlock();
          Log.tag("StagesManager", "FirstLevel ({0}) in Stage ({1}) has been unlocked", firstLevel.idStr, stage.id);
        }
      }

    }
  }
  
  public Stage GetStageByLevelId(int levelId)
  {
    int stageId = ExtraManager.Inst.GetStageIdByLevelId(levelId);
    return GetStage(stageId);
  }

  public Stage GetStage(int id)
  {
    // An id above the stage count returns null instead of throwing.
    return id <= stages.Length ? stages[id-1] : null;
  }
}
