/*
 * Builds a quest map from a scenario file. Main sets the human player's tier, loads and places the
 * scenario's objects, and adds nugget guardian stats per tier; PostInitSetup then upgrades player
 * 2's tech and queues one-time triggers that deploy a randomly chosen unit set for the human
 * player and for player 4. Unit spawners ("camps") come from Core_MakeCampInArea and
 * Core_MakeCampAtLoc, which place an optional factory, create armies and chain a start, spawn,
 * move and loop trigger; CustomCampSpawn and UtilsCA_MakeCampAtLoc feed them. Trigger, army and
 * object names stay distinct through counter fields that the builders increment. Conditions and
 * effects attach to the trigger made by the last CreateTrigger call, so the order of those calls
 * matters throughout.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
  //-------------------------------------------------
  //-- Data members definitions
  string m_PopupTextResourceBonus = "{61954}";

  //-- Definitions
  //-- Const number
  int m_CurrentCampIndex = 1001;
  int m_CurrentGroupIndex = 1001;
  int m_CurrentForceCompleteIndex = 1;
  int m_CurrentObjectIndex = 1;
  int m_CurrentAreaIndex = 1;
  int m_CurrentCTTriggerIndex = 1001;
  /// <summary>
  /// Shared by UtilsCH_UpgradeTech and UtilsCH_ForbidUnitTypeBySuffix, so every trigger either one
  /// makes gets its own UtilsCH_ name suffix.
  /// </summary>
  int m_CurrentCHTriggerIndex = 1001;
  /// <summary>
  /// Population cap checked by the spawn triggers of both camp builders.
  /// </summary>
  int m_MaxPopAllowed = 180;
  /// <summary>
  /// Terrain passed to GetTerrain before the scenario file is loaded.
  /// </summary>
  string m_DefaultTerrain = "Celtic Valley";

  /// <summary>
  /// Owners of the one-time spawns: CustomSpawnPlayerUnits deploys for m_HumanPlayerID and
  /// CustomSpawnEnemyUnits for m_EnemyPlayerID.
  /// </summary>
  int m_HumanPlayerID = 1;
  int m_EnemyPlayerID = 4;
  /// <summary>
  /// Shared name suffix for the one-time spawn triggers and their armies; both spawn methods
  /// increment it, so player and enemy army names do not collide with each other.
  /// </summary>
  int m_ObjCounter = 1;
  int m_CoopPlayerID = 3;

  /// <summary>
  /// Status values passed to TriggerEffect_SetTechStatus: ages already reached get
  /// m_TechStatusActive, the next age m_TechStatusObtainable.
  /// </summary>
  int m_TechStatusActive = 2;
  int m_TechStatusObtainable = 1;

  int[] m_TechData_Start = {74, 113, 780, 833, 1916, 1420, 1576, 2364};
  /// <summary>
  /// Rows are indexed by civIndex (eight rows, 0 to 7); UtilsCH_UpgradeTech does not check
  /// civIndex, so callers must keep it within the rows.
  /// </summary>
  int[,] m_TechData_Age = {{0, 1, 2}, {110, 111, 112}, {773, 774, 775}, {830, 831, 832}, {1917,1918,1919}, {1483, 1418,1419}, {1573,1574,1575}, {2365,2366,2367}};
  int[,] m_TechData_ChampionAge = {{0,1498,1179}, {110, 111, 112}, {1777,1499,1181}, {1757,1500,1180}, {1917,1992,1993}, {1483,1501,1505}, {1744,1646,1648},{2365, 2467, 2468}};
  /// <summary>
  /// Same shape as m_TechData_Age; -1 marks a civ and age with no extra tech, which
  /// UtilsCH_UpgradeTech skips.
  /// </summary>
  int[,] m_TechData_DummyAge = {{-1, -1, -1}, {442, 443, 444}, {-1, -1, -1}, {-1, -1, -1}, {-1, -1, -1}, {1484, -1, -1}, {-1, -1, -1}, {-1, -1, -1}};

  /// <summary>
  /// Indexed by the tier 0 to 4 worked out in UtilsGT_PreInit; UtilsGT_Init loops over
  /// _gtNuggetHp.Length and indexes all three arrays with it, so they must keep the same length.
  /// </summary>
  readonly float[] _gtNuggetHp = new float[] { 150, 180, 225, 450, 700 };
  readonly float[] _gtNuggetMeleeDps = new float[] { 0.18f, 0.18f, 0.27f, 0.55f, 0.70f };
  readonly float[] _gtNuggetRangedDps = new float[] { 0.15f, 0.15f, 0.27f, 0.55f, 0.70f };
  readonly string _gtPlayerTier = "GT_PlayerTier";
  /// <summary>
  /// Tier is (level - 20) / 5 after clamping to 20..40, giving 0 to 4, one per nugget array entry;
  /// changing these must keep the top tier within the arrays.
  /// </summary>
  readonly int _gtStartingPlayerLevel = 20;
  readonly int _gtLevelsPerTier = 5;
  readonly int _gtMaxPlayerLevel = 40;
  /// <summary>
  /// Name suffix for the UtilsGT_TRACK_ triggers, shared by PreInit and Init so their names differ.
  /// </summary>
  int _gtCurrentTrackingIndex = 1001;

  /// <summary>
  /// Slot numbers compared in CustomCampSpawn's if-else chains; they must stay distinct, since the
  /// first equal slot wins.
  /// </summary>
  int m_Factory1 = 1;
  int m_Factory2 = 2;
  int m_Factory3 = 3;
  int m_Factory4 = 4;
	
  //-- Terrain List and Animal List connected to actual terrain prepared externally
  public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
  public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();
  
  Class playerGroupingClass = new Class("player Grouping");

  /// <summary>
  /// Places a factory inside spawnArea and builds a spawn trigger that deploys one strDeployUnit at
  /// the factory's position each nSpawnInterval while its conditions hold, returning that trigger's
  /// ID. Objects are named from "UtilsCA_CAMPA_" plus m_CurrentCampIndex, e.g.
  /// "UtilsCA_CAMPA_1001_FACTORY" while the index is 1001.
  /// </summary>
  int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
  {
    // Returns before m_CurrentCampIndex is touched, so a failed call uses up no index.
    if ((null == spawnArea) || string.IsNullOrEmpty(strFactoryUnit))
    {
      return -1;
    }

    //-- Params
    float px = 0;
    float pz = 0;

    string prefixStr = "UtilsCA_CAMPA_";
    string activeStr = "true";
    string targetLoc = null;

    int nMoveTrigger = -1;
    int nSpawnTrigger = -1;
    int nArmyMoveTrigger = -1;
    int armyTrigger = -1;

    // -1 asks for a new deploy army; any other value makes the camp deploy into that existing
    // army.
    int armyID = nPredefinedArmyID;

    //-- Spawned units
    if (nPredefinedArmyID == -1)
      armyID = CreateArmy(playerID, prefixStr + m_CurrentCampIndex + "_ARMY_DEPLOY");

    //-- Spawning Factory
    ObjectDef def = new ObjectDef(prefixStr + m_CurrentCampIndex + "_FACTORY");
    def.AddItem(strFactoryUnit, 1, 0f);
    def.AddToClass(cSpawnerClass);

    //-- Place the factory
    if (nEdgeDist > 0)
    {
      // Edge and class constraints are added only for positive distances; nClassDist keeps this
      // factory away from other members of cSpawnerClass, which the factory itself joins above.
      Constraint distToEdge = new EdgeDistanceConstraint(prefixStr + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
      def.AddConstraint(distToEdge);
    }
    if (nClassDist > 0)
    {
      Constraint distToClass = new ClassDistanceConstraint(prefixStr + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
      def.AddConstraint(distToClass);
    }
    // One factory is placed; its resulting position becomes targetLoc, where units deploy.
    def.PlaceInArea(playerID, spawnArea, 1);

    GetUnitPosition(def.GetUnitPlacedOfPlayer(playerID), out px, out pz);
    targetLoc = GetTriggerLocationString(px, pz);

    // This army holds only the factory, and targetLoc is the factory's own position.
    armyTrigger = CreateArmy(playerID, prefixStr + m_CurrentCampIndex + "_ARMY_SPAWN");
    AddUnitsToArmy(playerID, armyTrigger, def.mID);

    //-- Grouping
    if (!string.IsNullOrEmpty(strCampGrouping))
      UtilsAH_AddGrouping(playerID, strCampGrouping, px + offsetX, pz + offsetZ, prefixStr, m_CurrentCampIndex, bRotate);

    //-- Forced army movement
    if (!string.IsNullOrEmpty(strTargetLoc))
    {
      // With bForceArmy, a separate trigger on a fixed 19 s timer moves the army to strTargetLoc
      // again; its ID is handed to the move trigger below.
      if (bForceArmy == true)
      {
        nArmyMoveTrigger = CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
        TriggerCondition_Timer(19.0f);
        TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true");
      }

      // Fired by the spawn trigger after each deploy; receives the loop trigger ID, or -1 without
      // bForceArmy.
      nMoveTrigger = CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
      TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true", nArmyMoveTrigger);
    }

    // Every condition and effect up to the next CreateTrigger belongs to this spawn trigger.
    nSpawnTrigger = CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
    TriggerCondition_Timer(nSpawnInterval);
    if (armyTrigger > -1)
    {
      // only spawn next batch of units if the previous batch is less than 10 m away from the targetLoc
      TriggerCondition_ArmyDistanceToPoint(playerID, armyTrigger, targetLoc, "<", 10);
    }
    if (MaintainCount > 0)
    {
      // Strict "<": the count stays at or below MaintainCount, as in the location-based variant.
      TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
    }
    if (!string.IsNullOrEmpty(strReqQuestVar))
    {
      TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
    }
    // Deploys pause while the owner's population is at or above m_MaxPopAllowed (180), and once
    // quest variable ATTACK_COMPLETE is non-zero.
    TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
    TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
    // Each firing deploys a single unit into armyID at targetLoc.
    TriggerEffect_ArmyDeploy(playerID, armyID, strDeployUnit, targetLoc, 1, activeStr);
    if (nMoveTrigger > -1)
    {
      TriggerEffect_FireEvent(nMoveTrigger);
    }

    if (nStartDelay > 0)
    {
      // Applies to the spawn trigger, still the current one; the start trigger created next fires
      // it after nStartDelay. With a delay of zero or less this is skipped.
      SetTriggerActive(false);
      CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_START", true, false);
      TriggerCondition_Timer(nStartDelay);
      TriggerEffect_FireEvent(nSpawnTrigger);
    }

    // Advanced only after all names for this camp are built; the index is shared with
    // Core_MakeCampAtLoc.
    m_CurrentCampIndex++;

    // Callers can add conditions to this trigger, as CustomCampSpawn does through SwitchToTrigger.
    return nSpawnTrigger;
  }

  /// <summary>
  /// Same camp as Core_MakeCampInArea but at fractional map coordinates (locX, locZ), with names
  /// from "UtilsCA_CAMPL_". An empty strFactoryUnit is allowed: then no factory or factory army is
  /// made and units deploy at the given point itself. The loop timer comes from nLoopDelay, and
  /// short spawn intervals raise the spawn trigger's priority.
  /// </summary>
  int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
  {
    //-- Params
    float px = 0;
    float pz = 0;

    string prefixStr = "UtilsCA_CAMPL_";
    string activeStr = "true";
    string targetLoc = null;

    int nMoveTrigger = -1;
    int nSpawnTrigger = -1;
    int nArmyMoveTrigger = -1;
    int armyTrigger = -1;

    int armyID = nPredefinedArmyID;

    //-- Spawned units
    if (nPredefinedArmyID == -1)
      armyID = CreateArmy(playerID, prefixStr + m_CurrentCampIndex + "_ARMY_DEPLOY");

    //-- Spawning Factory
    if (!string.IsNullOrEmpty(strFactoryUnit))
    {
      ObjectDef def = new ObjectDef(prefixStr + m_CurrentCampIndex + "_FACTORY");
      def.AddItem(strFactoryUnit, 1, 0f);
      def.SetMinDistance(minFactoryDistance);
      def.SetMaxDistance(maxFactoryDistance);
      def.AddToClass(cSpawnerClass);

      //-- Place the factory
      if (factoryConstraints != null)
      {
        // Caller constraints are added as given; null means none.
        foreach (Constraint constraint in factoryConstraints)
        {
          def.AddConstraint(constraint);
        }
      }

      def.PlaceAtLoc(playerID, locX, locZ, 1);

      GetUnitPosition(def.GetUnitPlacedOfPlayer(playerID), out px, out pz);
      targetLoc = GetTriggerLocationString(px, pz);

      armyTrigger = CreateArmy(playerID, prefixStr + m_CurrentCampIndex + "_ARMY_SPAWN");
      AddUnitsToArmy(playerID, armyTrigger, def.mID);
    }
    else
    {
      // No factory: the fractions are turned into meters so targetLoc and any grouping use the
      // same point, and armyTrigger stays -1, so the distance condition below is skipped.
      px = XFractionToMeters(locX);
      pz = ZFractionToMeters(locZ);
      targetLoc = GetTriggerLocationString(px, pz);
    }

    //-- Grouping
    if (!string.IsNullOrEmpty(strCampGrouping))
      UtilsAH_AddGrouping(playerID, strCampGrouping, px + offsetX, pz + offsetZ, prefixStr, m_CurrentCampIndex, bRotate);

    //-- Forced army movement
    if  (!string.IsNullOrEmpty(strTargetLoc))
    {
      if (bForceArmy == true)
      {
        nArmyMoveTrigger = CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
        TriggerCondition_Timer(nLoopDelay);
        TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true");
      }

      nMoveTrigger = CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
      TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true", nArmyMoveTrigger);
    }

    nSpawnTrigger = CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
    // Intervals of 5 s or less get priority 4 on the spawn trigger; longer ones keep the default.
    if (nSpawnInterval <= 5)
    {
      SetTriggerPriority(4);
    }
    TriggerCondition_Timer(nSpawnInterval);
    if (armyTrigger > -1)
    {
      // only spawn next batch of units if the previous batch is less than 10 m away from the targetLoc
      TriggerCondition_ArmyDistanceToPoint(playerID, armyTrigger, targetLoc, "<", 10);
    }
    if (MaintainCount > 0)
    {
      // Strict "<": the count stays at or below MaintainCount, as in the area variant.
      TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
    }
    if (!string.IsNullOrEmpty(strReqQuestVar))
    {
      TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
    }
    TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
    TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
    TriggerEffect_ArmyDeploy(playerID, armyID, strDeployUnit, targetLoc, 1, activeStr);
    if (nMoveTrigger > -1)
    {
      TriggerEffect_FireEvent(nMoveTrigger);
    }

    if (nStartDelay > 0)
    {
      SetTriggerActive(false);
      CreateTrigger(prefixStr + m_CurrentCampIndex + "_TRIGGER_START", true, false);
      TriggerCondition_Timer(nStartDelay);
      TriggerEffect_FireEvent(nSpawnTrigger);
    }

    m_CurrentCampIndex++;

    return nSpawnTrigger;
  }

  //-------------------------------------------------
  //-- Script
  public override void Main()
  {
    //-- Initializing random layers
    UtilsGT_PreInit();

    //-- Setting progress bar
    SetStatusText("", 0.01f);

    //-- Loading scenario file
    string scenarioFile = VariableGet("scenarioFile", "");
    // An empty or missing scenarioFile ends Main here; UtilsGT_PreInit has already queued the tier
    // trigger by then.
    if (string.IsNullOrEmpty(scenarioFile))
    {
      SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
      return;
    }

    //-- Setting terrain
    GetTerrain(m_DefaultTerrain);

    //-- Importing external file
    InitializeFromScenario(scenarioFile);

    //-- Terrain setting
    SetSkipBeautify(true);

    //-- Randomly placement
    Class questTargetClass = new Class("questTargets");
    Constraint questEdgeContraint = new ClassDistanceConstraint("quest target constraint", questTargetClass, 30);

    // Scenario objects join questTargetClass, which PostInitSetup later receives.
    PlaceExternalObjects(questTargetClass);
    // Adds the tier-based nugget guardian triggers; it returns at once unless UtilsGT_PreInit has
    // run, as it did at the top of Main.
    UtilsGT_Init();

    FinishMapVisuals();
    PostInitSetup(questTargetClass);
  
    SetStatusText("Done.", 1.0f);
  }

  void FinishMapVisuals()
  {
  }

  /// <summary>
  /// Upgrades player 2 to age 2 for civ row 0, queues the random unit spawns and forbids caravans
  /// to player 2.
  /// </summary>
  void PostInitSetup(Class objClass)
  {
    //-- Upgrading Technology
    TechLevelSet techLevels = default(TechLevelSet);
    // With PlayerAge 2 and civIndex 0, UtilsCH_UpgradeTech activates m_TechData_Age[0,0], skips
    // m_TechData_DummyAge[0,0] because it is -1, and makes m_TechData_Age[0,1] obtainable.
    techLevels.PlayerAge = 2;

    UtilsCH_UpgradeTech(2, techLevels, 0);

    // One draw feeds both spawn methods, so the player's units and the enemy layout come from the
    // same case.
    int RandomSeed = RandInt(1, 6);

    SpawnPlayerUnits(RandomSeed);
    CustomSpawnEnemyUnits(RandomSeed);

    //-- Removing Resource Caravan to avoid exploit
    UtilsCH_ForbidUnitTypeBySuffix(2, "civ_caravan");
  }

  /// <summary>
  /// Each case deploys one unit type and count for the human player at area Player1; any value not
  /// matched by 1 to 5 falls to the last case.
  /// </summary>
  void SpawnPlayerUnits(int RandomSeed)
  {
    if (RandomSeed == 1)
    {
      CustomSpawnPlayerUnits("Ce_Arc_Gaesatae_C", 10, UtilsAH_ConvertAreaToTriggerString("Player1"));
    }
    else if (RandomSeed == 2)
    {
      CustomSpawnPlayerUnits("Ce_Arc_Carpentom", 7, UtilsAH_ConvertAreaToTriggerString("Player1"));
    }
    else if (RandomSeed == 3)
    {
      CustomSpawnPlayerUnits("Ce_Arc_LongBowman_C", 12, UtilsAH_ConvertAreaToTriggerString("Player1"));
    }
    else if (RandomSeed == 4)
    {
      CustomSpawnPlayerUnits("Ce_Arc_WarChariot_C", 6, UtilsAH_ConvertAreaToTriggerString("Player1"));
    }
    else if (RandomSeed == 5)
    {
      CustomSpawnPlayerUnits("Ce_Inf_Longswordsman", 8, UtilsAH_ConvertAreaToTriggerString("Player1"));
    }
    else
    {
      CustomSpawnPlayerUnits("Ce_Inf_Champion", 4, UtilsAH_ConvertAreaToTriggerString("Player1"));
    }
  }
  
  /// <summary>
  /// Deploys player 4's units over Quest_Area_A to Quest_Area_E. Seeds 1 and 2 give the same
  /// layout, as do 4 and 5, while the last case puts 10 rather than 12 in Quest_Area_C.
  /// </summary>
  void CustomSpawnEnemyUnits(int RandomSeed)
  {
    if (RandomSeed == 1)
    {
      CustomSpawnEnemyUnits("Ce_Arc_LongBowman_C", 4, UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 12, UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
      CustomSpawnEnemyUnits("Ce_Arc_LongBowman_C", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
      CustomSpawnEnemyUnits("Ce_Arc_LongBowman_C", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_E"));
    }
    else if (RandomSeed == 2)
    {
      CustomSpawnEnemyUnits("Ce_Arc_LongBowman_C", 4, UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 12, UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
      CustomSpawnEnemyUnits("Ce_Arc_LongBowman_C", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
      CustomSpawnEnemyUnits("Ce_Arc_LongBowman_C", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_E"));
    }
    else if (RandomSeed == 3)
    {
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 4, UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 12, UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_E"));
    }
    else if (RandomSeed == 4)
    {
      CustomSpawnEnemyUnits("Ce_Inf_Longswordsman", 4, UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 12, UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_E"));
    }
    else if (RandomSeed == 5)
    {
      CustomSpawnEnemyUnits("Ce_Inf_Longswordsman", 4, UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 12, UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_E"));
    }
    else
    {
      CustomSpawnEnemyUnits("Ce_Inf_Longswordsman", 4, UtilsAH_ConvertAreaToTriggerString("Quest_Area_A"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_B"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 10, UtilsAH_ConvertAreaToTriggerString("Quest_Area_C"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_D"));
      CustomSpawnEnemyUnits("Ce_Inf_Spearman", 8, UtilsAH_ConvertAreaToTriggerString("Quest_Area_E"));
    }
  }


/// <summary>
/// Upgrades PlayerID's tech with Data for civ row 0, then sets up four camps at fixed fractional
/// points, each starting after 80 s. The seed chooses the building and unit for each pair of
/// points, with 60 s intervals for horsemen and 45 s otherwise.
/// </summary>
void SetupEnemy(int PlayerID, int RandomSeed, Class objClass, TechLevelSet Data)
{
  UtilsCH_UpgradeTech(PlayerID, Data, 0);
  float locX1 = 0.8f;
  float locZ1 = 0.5f;

  float locX2 = 0.85f;
  float locZ2 = 0.5f;

  float locX3 = 0.5f;
  float locZ3 = 0.9f;

  float locX4 = 0.5f;
  float locZ4 = 0.85f;

  if (RandomSeed == 1)
  {
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX1, locZ1, m_Factory1);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX2, locZ2, m_Factory2);
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX3, locZ3, m_Factory3);
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX4, locZ4, m_Factory4);
  }
  else if (RandomSeed == 2)
  {
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX1, locZ1, m_Factory1);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX2, locZ2, m_Factory2);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX3, locZ3, m_Factory3);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX4, locZ4, m_Factory4);
  }
  else if (RandomSeed == 3)
  {
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX1, locZ1, m_Factory1);
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX2, locZ2, m_Factory2);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX3, locZ3, m_Factory3);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX4, locZ4, m_Factory4);
  }
  else if (RandomSeed == 4)
  {
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX1, locZ1, m_Factory1);
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX2, locZ2, m_Factory2);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX3, locZ3, m_Factory3);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX4, locZ4, m_Factory4);
  }
  else if (RandomSeed == 5)
  {
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX1, locZ1, m_Factory1);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX2, locZ2, m_Factory2);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX3, locZ3, m_Factory3);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Barracks", "Ce_Inf_LongSwordsman", 80.0f, 45.0f, objClass, locX4, locZ4, m_Factory4);
  }
  else
  {
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX1, locZ1, m_Factory1);
    CustomCampSpawn(PlayerID, "Ce_Bldg_Stables", "Ce_Cav_Horseman", 80.0f, 60.0f, objClass, locX2, locZ2, m_Factory2);
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX3, locZ3, m_Factory3);
    CustomCampSpawn(PlayerID, "Ce_Bldg_ArcheryRange", "Ce_Arc_Bowman", 80.0f, 45.0f, objClass, locX4, locZ4, m_Factory4);
  }
  return;
}

/// <summary>
/// Places the factory building only when PlayerID is 2 and keeps its army in the field for
/// FactorySlot. It then builds a factory-less camp at (locX, locZ) that deploys UnitType and moves
/// it to Quest_Area_E.
/// </summary>
void CustomCampSpawn(int PlayerID, string Bldg, string UnitType, float nDelay, float nInterval, Class objClass, float locX, float locZ, int FactorySlot)
{
  if (PlayerID == 2)
  {
    // The name joins locX and locZ as text, so two calls at the same point give the same name.
    ObjectDef factoryDef = new ObjectDef("FACTORY_" + locX + locZ);
    factoryDef.AddItem(Bldg, 1, 0f);
    factoryDef.SetMinDistance(0f);
    factoryDef.SetMaxDistance(0f);
    factoryDef.AddToClass(objClass);
    factoryDef.PlaceAtLoc(PlayerID, locX, locZ, 1);

    if (FactorySlot == m_Factory1)
    {
      m_FactoryArmy1 = CreateArmy(PlayerID, "FACTORY_" + FactorySlot);
      AddUnitsToArmy(PlayerID, m_FactoryArmy1, factoryDef.mID);
    }
    else if (FactorySlot == m_Factory2)
    {
      m_FactoryArmy2 = CreateArmy(PlayerID, "FACTORY_" + FactorySlot);
      AddUnitsToArmy(PlayerID, m_FactoryArmy2, factoryDef.mID);
    }
    else if (FactorySlot == m_Factory3)
    {
      m_FactoryArmy3 = CreateArmy(PlayerID, "FACTORY_" + FactorySlot);
      AddUnitsToArmy(PlayerID, m_FactoryArmy3, factoryDef.mID);
    }
    else if (FactorySlot == m_Factory4)
    {
      m_FactoryArmy4 = CreateArmy(PlayerID, "FACTORY_" + FactorySlot);
      AddUnitsToArmy(PlayerID, m_FactoryArmy4, factoryDef.mID);
    }
  }
  // Looked up for any PlayerID, so for other players the slot's army must already exist from an
  // earlier call with player 2; a value of 0 or less skips the camp.
  int factoryArmy = -1;
  if (FactorySlot == m_Factory1)
  {
    factoryArmy = m_FactoryArmy1;
  }
  else if (FactorySlot == m_Factory2)
  {
    factoryArmy = m_FactoryArmy2;
  }
  else if (FactorySlot == m_Factory3)
  {
    factoryArmy = m_FactoryArmy3;
  }
  else if (FactorySlot == m_Factory4)
  {
    factoryArmy = m_FactoryArmy4;
  }
  if (factoryArmy > 0)
  {
    string targetLoc = UtilsAH_ConvertAreaToTriggerString("Quest_Area_E");
    // The camp's last CreateTrigger may be its start trigger, so the spawn trigger is made current
    // again; without this the conditions below would land on the start trigger.
    SwitchToTrigger(UtilsCA_MakeCampAtLoc(PlayerID, "", UnitType, nDelay, nInterval, targetLoc, objClass, locX, locZ));

    // Deploys also wait until PlayerID owns at least one Van_Cap_5_BushBoar.
    TriggerCondition_PlayerUnitCount(PlayerID, "Van_Cap_5_BushBoar", ">=", 1);

    // spawn only if factory exists
    TriggerCondition_ArmyIsAlive(2, factoryArmy);
  }
}

/// <summary>
/// One-time trigger with a fresh army that deploys nCount units for m_HumanPlayerID at strLoc. With
/// m_ObjCounter at 1 and Ce_Inf_Champion, the names are "SPAWN_P1_Ce_Inf_Champion_1" and "ARMY_1".
/// </summary>
void CustomSpawnPlayerUnits(string strUnitType, int nCount, string strLoc)
{
  CreateTrigger("SPAWN_P1_" + strUnitType + "_" + m_ObjCounter, true, true, false, 4, false, false);
  int playerArmyA = CreateArmy(m_HumanPlayerID, "ARMY_" + m_ObjCounter);
  TriggerEffect_ArmyDeploy(m_HumanPlayerID, playerArmyA, strUnitType, strLoc, nCount, "true");
  m_ObjCounter++;
}

/// <summary>
/// Same as CustomSpawnPlayerUnits for m_EnemyPlayerID, with SPAWN_P4_ names and the same shared
/// counter.
/// </summary>
void CustomSpawnEnemyUnits(string strUnitType, int nCount, string strLoc)
{
  CreateTrigger("SPAWN_P4_" + strUnitType + "_" + m_ObjCounter, true, true, false, 4, false, false);
  int playerArmyA = CreateArmy(m_EnemyPlayerID, "ARMY_" + m_ObjCounter);
  TriggerEffect_ArmyDeploy(m_EnemyPlayerID, playerArmyA, strUnitType, strLoc, nCount, "true");
  m_ObjCounter++;
}

/// <summary>
/// The area's location as a trigger location string, or "" when there is no such area.
/// </summary>
string UtilsAH_ConvertAreaToTriggerString(string areaName)
{
  Area area = RandomMap.FindArea(areaName);
  if (area == null)
  {
    return "";
  }
  float x = 0;
  float z = 0;
  area.GetLocation(out x, out z);
  return GetTriggerLocationString(x, z);
}

/// <summary>
/// Places grouping strGrouping for playerID at (x, z) in meters, named prefixStr + index + "_GROUPING",
/// rotated at random when bRotate.
/// </summary>
void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string prefixStr, int index, bool bRotate)
{
  // For example, prefix "UtilsCA_CAMPL_" and index 1001 give "UtilsCA_CAMPL_1001_GROUPING"; the
  // camp builders pass the camp position plus offsets.
  Grouping grouping = new Grouping(prefixStr + index + "_GROUPING", strGrouping);
  grouping.SetRotationType(bRotate ? GroupingRotationType.Random : GroupingRotationType.None);
  grouping.PlaceAtPoint(playerID, x, z);
}

/// <summary>
/// A camp at fractional map coordinates with no forced army, grouping, quest variable, maintained
/// count, constraints or loop delay, and a new army for its units.
/// </summary>
int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ)
{
  // Passes -1 as the army, so each call makes a new deploy army; the loop delay of 0 is never used
  // because bForceArmy is false.
  return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, "", 0f, 0f, false, "", 0, null, 0f, 0f, 0f, -1);
}

/// <summary>
/// Gives playerID the age techs of civIndex up to techLevels.PlayerAge, and makes the next age
/// obtainable. The columns of m_TechData_Age are ages 2, 3 and 4.
/// </summary>
void UtilsCH_UpgradeTech(int playerID, TechLevelSet techLevels, int civIndex)
{
  CreateTrigger("UtilsCH_TECH_" + m_CurrentCHTriggerIndex, true, true);
  m_CurrentCHTriggerIndex++;
  int ages = m_TechData_Age.GetLength(1);
  // Column age - 2 is read only while it exists: PlayerAge 4 activates all three columns, and
  // PlayerAge below 2 activates none.
  for (int age = 2; age <= techLevels.PlayerAge && age - 2 < ages; age++)
  {
    TriggerEffect_SetTechStatus(playerID, m_TechData_Age[civIndex, age - 2], m_TechStatusActive);
    if (m_TechData_DummyAge[civIndex, age - 2] != -1)
    {
      TriggerEffect_SetTechStatus(playerID, m_TechData_DummyAge[civIndex, age - 2], m_TechStatusActive);
    }
  }
  int nextAge = techLevels.PlayerAge + 1;
  // For PlayerAge 1, column 0 becomes obtainable; for PlayerAge 4, nextAge is 5, past the last
  // column, so nothing is made obtainable.
  if (nextAge >= 2 && nextAge - 2 < ages)
  {
    TriggerEffect_SetTechStatus(playerID, m_TechData_Age[civIndex, nextAge - 2], m_TechStatusObtainable);
  }
}

/// <summary>
/// Forbids playerID every unit type whose name ends with unitSuffix.
/// </summary>
void UtilsCH_ForbidUnitTypeBySuffix(int playerID, string unitSuffix)
{
  CreateTrigger("UtilsCH_FORBID_" + m_CurrentCHTriggerIndex, true, true);
  m_CurrentCHTriggerIndex++;
  TriggerEffect_ForbidUnitsBySuffix(playerID, unitSuffix);
}

/// <summary>
/// Once: works out the human player's tier from variable playerLevel, held within the starting and
/// maximum levels, and sets it into quest variable _gtPlayerTier.
/// </summary>
void UtilsGT_PreInit()
{
  // Repeat calls return here, so the tier trigger is queued once.
  if (_gtPreInitComplete)
  {
    return;
  }
  _gtPreInitComplete = true;

  int playerLevel = 0;
  // A missing or non-numeric playerLevel counts as the starting level, tier 0.
  if (!int.TryParse(VariableGet("playerLevel", ""), out playerLevel))
  {
    playerLevel = _gtStartingPlayerLevel;
  }
  // Example: level 33 gives (33 - 20) / 5 = 2; level 55 is clamped to 40, tier 4; level 5 is
  // raised to 20, tier 0.
  playerLevel = System.Math.Max(_gtStartingPlayerLevel, System.Math.Min(_gtMaxPlayerLevel, playerLevel));
  int tier = (playerLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier;

  CreateTrigger("UtilsGT_TRACK_" + _gtCurrentTrackingIndex, true, true);
  _gtCurrentTrackingIndex++;
  TriggerEffect_QuestVarSet(_gtPlayerTier, tier);
}

/// <summary>
/// Once, after UtilsGT_PreInit: one trigger per tier that sets the nugget guardians' stats when
/// _gtPlayerTier holds that tier.
/// </summary>
void UtilsGT_Init()
{
  // Needs the tier quest variable from UtilsGT_PreInit; called earlier, it returns without setting
  // _gtInitComplete, so a later call can still run.
  if (_gtInitComplete || !_gtPreInitComplete)
  {
    return;
  }
  _gtInitComplete = true;

  for (int tier = 0; tier < _gtNuggetHp.Length; tier++)
  {
    CreateTrigger("UtilsGT_TRACK_" + _gtCurrentTrackingIndex, true, false);
    _gtCurrentTrackingIndex++;
    // Only the trigger whose tier equals _gtPlayerTier passes, applying that index of the three
    // stat arrays.
    TriggerCondition_QuestVarCheck(_gtPlayerTier, "==", tier);
    TriggerEffect_SetNuggetGuardianStats(_gtNuggetHp[tier], _gtNuggetMeleeDps[tier], _gtNuggetRangedDps[tier]);
  }
}
}
