using Xunit;

public class CampTests
{
  [Fact]
  public void MakeCampInArea_SpawnsFromItsFactoryAndStartsItsLoop()
  {
    RMScript script = ScriptRun.Loaded(ScriptRun.Players + ScriptRun.QuestAreas);
    Class spawners = new Class("spawners");

    // With a null area the helper must give -1 and log nothing at all; Loaded emptied the log, so
    // any map call before the bail-out would show here.
    Assert.Equal(-1, ScriptRun.Call(script, "Core_MakeCampInArea", 2, "Ce_Bldg_Barracks", "Ce_Inf_Spearman", 30f, 45f, "200,300", true, spawners, null, 0f, 0f, "", 0f, 0f, false, "", 5, -1));
    Assert.Empty(RandomMap.MapLog);

    object spawn = ScriptRun.Call(script, "Core_MakeCampInArea", 2, "Ce_Bldg_Barracks", "Ce_Inf_Spearman", 30f, 45f, "200,300", true, spawners, RandomMap.FindArea("Quest_Area_A"), 0f, 0f, "", 0f, 0f, false, "", 5, -1);

    // Quest_Area_A sits at 0.25, 0.5, so the factory lands at 100,200 meters, as unit 1, the first
    // placement of this run. The returned 2 is also the army the distance check in T2 watches.
    Assert.Equal(2, spawn);
    // Has matches substrings, so each entry only has to appear inside some log line, in any order.
    foreach (string expected in new[] {
      "UtilsCA_CAMPA_1001_FACTORY.PlaceInArea(2, Quest_Area_A, 1) -> unit 1 at 100,200",
      "CreateTrigger(UtilsCA_CAMPA_1001_TRIGGER_LOOP, false, false, true) -> T0",
      "T0: TriggerEffect_ArmyMove(2, 1, 200,300, true)",
      "T1: TriggerEffect_ArmyMove(2, 1, 200,300, true, 0)",
      "T2: TriggerCondition_ArmyDistanceToPoint(2, 2, 100,200, <, 10)",
      "T2: TriggerCondition_PlayerUnitCount(2, Ce_Inf_Spearman, <, 5)",
      "T2: TriggerEffect_ArmyDeploy(2, 1, Ce_Inf_Spearman, 100,200, 1, true)",
      "T2: SetTriggerActive(false)",
      "T3: TriggerCondition_Timer(30)",
      "T3: TriggerEffect_FireEvent(2)" })
      Assert.True(RandomMap.MapLog.Has(expected), expected);
  }

  [Fact]
  public void SetupEnemy_MakesFourFactoryCampsOfTheSeedsPairs()
  {
    RMScript script = ScriptRun.Loaded(ScriptRun.Players + ScriptRun.QuestAreas);
    Class spawners = new Class("spawners");
    TechLevelSet levels = default(TechLevelSet);
    levels.PlayerAge = 2;

    ScriptRun.Call(script, "SetupEnemy", 2, 2, spawners, levels);
    // Runs after SetupEnemy, so its units, armies and triggers number on from the four camps: its
    // factory is unit 5 at 0.25 × 400 = 100,100, and its distance check watches army 10 in T13.
    ScriptRun.Call(script, "UtilsCA_MakeCampAtLoc", 2, "Ce_Bldg_Barracks", "Ce_Inf_Spearman", 0f, 5f, "", spawners, 0.25f, 0.25f);

    // The expected factory names join the two fraction texts, so 0.8 and 0.5 give FACTORY_0.80.5,
    // and PlaceAtLoc turns 0.8, 0.5 into 320,200 meters.
    foreach (string expected in new[] {
      "T0: TriggerEffect_SetTechStatus(2, 0, 2)",
      "FACTORY_0.80.5.AddItem(Ce_Bldg_Barracks, 1, 0)", "FACTORY_0.80.5.PlaceAtLoc(2, 0.8, 0.5, 1) -> unit 1 at 320,200",
      "FACTORY_0.850.5.AddItem(Ce_Bldg_Barracks, 1, 0)", "FACTORY_0.850.5.PlaceAtLoc(2, 0.85, 0.5, 1) -> unit 2 at 340,200",
      "FACTORY_0.50.9.AddItem(Ce_Bldg_Stables, 1, 0)", "FACTORY_0.50.9.PlaceAtLoc(2, 0.5, 0.9, 1) -> unit 3 at 200,360",
      "FACTORY_0.50.85.AddItem(Ce_Bldg_Stables, 1, 0)", "FACTORY_0.50.85.PlaceAtLoc(2, 0.5, 0.85, 1) -> unit 4 at 200,340",
      "T2: TriggerEffect_ArmyDeploy(2, 2, Ce_Inf_LongSwordsman, 320,200, 1, true)",
      "T5: TriggerEffect_ArmyDeploy(2, 4, Ce_Inf_LongSwordsman, 340,200, 1, true)",
      "T8: TriggerCondition_Timer(60)", "T8: TriggerEffect_ArmyDeploy(2, 6, Ce_Cav_Horseman, 200,360, 1, true)",
      "T11: TriggerEffect_ArmyDeploy(2, 8, Ce_Cav_Horseman, 200,340, 1, true)",
      "UtilsCA_CAMPL_1005_FACTORY.PlaceAtLoc(2, 0.25, 0.25, 1) -> unit 5 at 100,100",
      "T13: SetTriggerPriority(4)",
      "T13: TriggerCondition_ArmyDistanceToPoint(2, 10, 100,100, <, 10)" })
      Assert.True(RandomMap.MapLog.Has(expected), expected);
    // Each camp takes three triggers and two armies here: camp k checks its first army, 1 + 2k, in
    // trigger 2 + 3k. For example, camp 2 checks army 5 in T8, the trigger that also deploys army
    // 6.
    for (int camp = 0; camp < 4; camp++)
    {
      Assert.True(RandomMap.MapLog.Has("T" + (2 + 3 * camp) + ": TriggerCondition_PlayerUnitCount(2, Van_Cap_5_BushBoar, >=, 1)"));
      Assert.True(RandomMap.MapLog.Has("T" + (2 + 3 * camp) + ": TriggerCondition_ArmyIsAlive(2, " + (1 + 2 * camp) + ")"));
    }
  }
}
