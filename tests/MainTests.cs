using Xunit;

public class MainTests
{
  [Fact]
  public void Main_BuildsTheQuestMapForTheRolledBranch()
  {
    var log = ScriptRun.Main(ScriptRun.Players + ScriptRun.QuestAreas, "seed=3", "playerLevel=27");

    Assert.Equal("Done.", RandomMap.Status);
    foreach (string expected in new[] {
      "RandInt(1, 6) -> 2",
      "TriggerEffect_ArmyDeploy(1, 1, Ce_Arc_Carpentom, 50,50, 7, true)",
      "TriggerEffect_ArmyDeploy(4, 2, Ce_Arc_LongBowman_C, 100,200, 4, true)",
      "TriggerEffect_ArmyDeploy(4, 3, Ce_Inf_Spearman, 200,100, 10, true)",
      "TriggerEffect_ArmyDeploy(4, 4, Ce_Inf_Spearman, 200,200, 12, true)",
      "TriggerEffect_ArmyDeploy(4, 5, Ce_Arc_LongBowman_C, 300,200, 8, true)",
      "TriggerEffect_ArmyDeploy(4, 6, Ce_Arc_LongBowman_C, 200,300, 8, true)",
      "TriggerEffect_SetTechStatus(2, 0, 2)",
      "TriggerEffect_SetTechStatus(2, 1, 1)",
      "TriggerEffect_ForbidUnitsBySuffix(2, civ_caravan)",
      "T0: TriggerEffect_QuestVarSet(GT_PlayerTier, 1)",
      "TriggerCondition_QuestVarCheck(GT_PlayerTier, ==, 4)" })
      Assert.True(log.Has(expected), expected);
  }

  [Fact]
  public void Main_WithoutScenarioFile_StopsBeforeTheTerrain()
  {
    // Without a scenario there is no scenarioFile variable, and the run must stop before any
    // terrain call or roll.
    var log = ScriptRun.Main(null);

    Assert.Equal("Failed to load. Invalid scenarioFile.", RandomMap.Status);
    Assert.False(log.Has("GetTerrain"));
    Assert.False(log.Has("RandInt"));
  }

  [Theory]
  [InlineData("5", 0)]
  [InlineData("99", 4)]
  [InlineData("none", 0)]
  public void PlayerTier_IsHeldWithinTheLevels(string playerLevel, int tier)
  {
    // The tier is set even though the run stops for lack of a scenario: 99 holds at 4, while 5 and
    // a non-number both give 0.
    var log = ScriptRun.Main(null, "playerLevel=" + playerLevel);

    Assert.True(log.Has("TriggerEffect_QuestVarSet(GT_PlayerTier, " + tier + ")"));
  }

  [Fact]
  public void UpgradeTech_ToTheLastAge_AddsDummyTechsAndNoNextAge()
  {
    RMScript script = ScriptRun.Loaded(ScriptRun.Players);
    TechLevelSet levels = default(TechLevelSet);
    levels.PlayerAge = 4;

    ScriptRun.Call(script, "UtilsCH_UpgradeTech", 3, levels, 1);

    // Assert.Equal on the whole log demands exactly these lines in this order, so with PlayerAge 4
    // nothing else may be logged. The three-argument CreateTrigger gives T0 as the first trigger.
    Assert.Equal(new[] {
      "CreateTrigger(UtilsCH_TECH_1001, true, true) -> T0",
      "T0: TriggerEffect_SetTechStatus(3, 110, 2)", "T0: TriggerEffect_SetTechStatus(3, 442, 2)",
      "T0: TriggerEffect_SetTechStatus(3, 111, 2)", "T0: TriggerEffect_SetTechStatus(3, 443, 2)",
      "T0: TriggerEffect_SetTechStatus(3, 112, 2)", "T0: TriggerEffect_SetTechStatus(3, 444, 2)" }, RandomMap.MapLog);
  }
}
