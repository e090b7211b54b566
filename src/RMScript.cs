/*
 * Turns externally supplied object records into placed object definitions and groupings, and
 * builds one quest area per eligible player. The two paths share two dictionaries keyed by area
 * name. Constraints for an area are read from mQuestTargetConstraints. CreatePlayerAreas flags
 * each area it builds for centre placement, so objects placed afterwards in those areas go to the
 * area location. The shorter overloads fill in defaults: a cluster distance of 0, debug terrain
 * off, and AI players skipped.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap {
   private bool isMapSkirmish;
   private bool isTerrainPickerInitalized;
   private TerrainData selectedData;
   private string region;
   private string questMapSize;

   private int m_NextNuggetIndex;
   private bool areNuggetsLegendary;
   private bool m_TODStarted;

   private static Dictionary<string, int> dTechList;
   private int m_TechStatusInactive;
   private static string[] m_CivPrefixArray;
   private static string[] m_CivNameArray;

   private static Dictionary<string, int> m_COMMON_UNITS;
   private static Dictionary<string, int>[] m_CUSTOM_UNITS;
   private static List<FactoryTechInfo>[] m_MILITARY_FACTORIES;
   private static List<UnitTechInfo>[] m_MILITARY_UNITS;
   private static string[,] m_SKIRMISH_GUARD_UNITS;
   private static string[] m_SKIRMISH_HIGH_RESOURCES_UNIT;
   private static string[] m_CONVERTING_PRIEST_UNITS;
   private static string[] m_CUSTOM_SURVIVAL_UNIT;

   private static string[] m_CUSTOM_SIEGE_BUILDING;
   private static string[] m_CUSTOM_SIEGE_UNIT;

   private static List<Dictionary<string, int>> m_NODE_CAPTURE_UNITS;
   private static string[] m_WALL_UNITS;

   private static List<MiscTechInfo>[] m_MISC_TECH;

   private static Dictionary<string, List<int>> dAdvisorList;
   private static List<MilestoneTechInfo>[] m_MILESTONE_TECH;

   private bool _gtInitComplete;
   private bool _gtPreInitComplete;

   private bool m_MaxTroopCountSet;
   private bool m_AttackManagementSet;

   private int m_FactoryArmy1;
   private int m_FactoryArmy2;
   private int m_FactoryArmy3;
   private int m_FactoryArmy4;

   /// <summary>
   /// Constraints keyed by area name; each one is added to every object definition or grouping
   /// placed in that area.
   /// </summary>
   private Dictionary<string, List<Constraint>> mQuestTargetConstraints = new Dictionary<string, List<Constraint>>();
   /// <summary>
   /// Area-level centre flag, consulted only when an external object does not force itself to the
   /// centre; true selects PlaceAtAreaLoc instead of PlaceInArea.
   /// </summary>
   private Dictionary<string, bool> mQuestTargetPlaceAtCenter = new Dictionary<string, bool>();

   public class TerrainData
   {
   }

   public struct ExternalObjectSet
   {
      public Dictionary<string, ObjectDef> ObjectList;
      public Dictionary<string, Grouping> GroupingList;
   }

/// <summary>
/// Marks the quest targets of an area to be placed at its centre.
/// </summary>
private void SetQuestTargetPlaceAtCenter(string areaName, bool placeAtCenter)
{
  this.mQuestTargetPlaceAtCenter[areaName] = placeAtCenter;
}

/// <summary>
/// Walks every external object index and skips a record if its area is not found, its team is
/// negative or its data is empty. Records of type "proto" become ObjectDefs and records of type
/// "group" become Groupings; any other type is skipped. A definition is recorded in the result even
/// when its count is 0, but it is placed only when the count is positive.
/// </summary>
private ExternalObjectSet PlaceExternalObjects(Class questTargetClass, float clusterDistance)
{
  ExternalObjectSet externalObjectSet = default(ExternalObjectSet);
  externalObjectSet.ObjectList = new Dictionary<string, ObjectDef>();
  externalObjectSet.GroupingList = new Dictionary<string, Grouping>();
  for (int index = 0; index < this.cNumberExternalObjects; ++index)
  {
    string areaName = RandomMap.ExternObjGetArea(index);
    Area area = RandomMap.FindArea(areaName);
    if (area != null)
    {
      int team = RandomMap.ExternObjGetTeam(index);
      if (team >= 0)
      {
        // The team number is used as the area location index for the placement calls.
        int areaLoc = team;
        if (areaLoc >= 0)
        {
          string data = RandomMap.ExternObjGetData(index);
          if (data != "")
          {
            List<Constraint> lConstraints = null;
            // TryGetValue leaves lConstraints null when the area has no entry, and the null checks
            // below rely on that.
            this.mQuestTargetConstraints.TryGetValue(areaName, out lConstraints);
            bool objectForceToCenter = RandomMap.ExternObjGetForceToCenter(index);
            // The record's own force flag takes precedence; only when it is false does the area
            // flag apply, and an area with no entry leaves it false.
            if (!objectForceToCenter)
              this.mQuestTargetPlaceAtCenter.TryGetValue(areaName, out objectForceToCenter);
            string objectType = RandomMap.ExternObjGetType(index);
            string objectName = RandomMap.ExternObjGetName(index);
            if (objectType == "proto")
            {
              ObjectDef objectDef = new ObjectDef(objectName);
              // Dictionary.Add throws if two external records share a name.
              externalObjectSet.ObjectList.Add(objectName, objectDef);
              int lQuantity = RandomMap.ExternObjGetCount(index);
              if (lQuantity > 0)
              {
                if (RandomMap.ExternObjGetUseQuestTargetIndicator(index))
                  objectDef.SetQuestTargetIndicator("Effects\\GamePlay\\Highlight\\Highlight.xml");
                // Placement only happens if AddItem accepts the data; otherwise the definition
                // stays in the result unplaced.
                if (objectDef.AddItem(data, 1, clusterDistance))
                {
                  if (questTargetClass != null)
                    objectDef.AddToClass(questTargetClass);
                  if (lConstraints != null)
                  {
                    foreach (Constraint constraint in lConstraints)
                      objectDef.AddConstraint(constraint);
                  }
                  if (objectForceToCenter)
                    objectDef.PlaceAtAreaLoc(areaLoc, area, lQuantity);
                  else
                    objectDef.PlaceInArea(areaLoc, area, lQuantity);
                }
              }
            }
            else if (objectType == "group")
            {
              Grouping grouping = new Grouping(objectName, data);
              // Allows the grouping's placement to extend off the map.
              grouping.SetGroupingPlaceOffMapOK(true);
              externalObjectSet.GroupingList.Add(objectName, grouping);
              int lQuantity = RandomMap.ExternObjGetCount(index);
              if (lQuantity > 0)
              {
                if (questTargetClass != null)
                  grouping.AddToClass(questTargetClass);
                grouping.SetRotationType(RandomMap.ExternObjGetGroupingRotationType(index));
                grouping.SetRotateUnitOrientations(RandomMap.ExternObjGetGroupingRotateUnitOrientations(index));
                if (lConstraints != null)
                {
                  foreach (Constraint constraint in lConstraints)
                    grouping.AddConstraint(constraint);
                }
                if (objectForceToCenter)
                  grouping.PlaceAtAreaLoc(areaLoc, area, lQuantity);
                else
                  grouping.PlaceInArea(areaLoc, area, lQuantity);
              }
            }
          }
        }
      }
    }
  }
  return externalObjectSet;
}

/// <summary>
/// Defaults to a cluster distance of 0.
/// </summary>
private ExternalObjectSet PlaceExternalObjects(Class questTargetClass)
{
  return this.PlaceExternalObjects(questTargetClass, 0f);
}

/// <summary>
/// Builds an area for player indices 1 up to cNumberPlayers - 1, skipping spectators and, when
/// ignoreAI is true, non-human players. Area names count only the areas actually built. For
/// example, with player 1 AI and players 2 and 3 human, ignoreAI yields Player1 for player 2 and
/// Player2 for player 3.
/// </summary>
private void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug, bool ignoreAI)
{
  int areaNumber = 1;
  // The tile count is converted to a fraction once, and that fraction serves as both the minimum
  // and the maximum size of every area.
  float areaFraction = RandomMap.AreaTilesToFraction(tiles);
  for (int index = 1; index < this.cNumberPlayers; ++index)
  {
    if (!ignoreAI || RandomMap.IsPlayerHuman(index))
    {
      if (!RandomMap.IsPlayerSpectator(index))
      {
        Area area = new Area("Player" + areaNumber);
        ++areaNumber;
        area.SetAsPlayersArea(index);
        area.SetSize(areaFraction, areaFraction);
        area.AddToClass(playerAreaClass);
        area.SetCoherence(1f);
        if (debug)
          area.SetTerrainType("greek\\citytile01_df");
        area.SetMinBlobs(1);
        area.SetMaxBlobs(1);
        area.SetToPlayerLoc(index);
        area.SetWarnFailure(false);
        area.SetQuest(true);
        area.Build();
        // areaNumber was already incremented, so subtracting one names the area just built.
        this.SetQuestTargetPlaceAtCenter("Player" + (areaNumber - 1), true);
      }
    }
  }
}

private void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug)
{
  this.CreatePlayerAreas(playerAreaClass, tiles, debug, true);
}

/// <summary>
/// Debug terrain is off and AI players are skipped.
/// </summary>
private void CreatePlayerAreas(Class playerAreaClass, int tiles)
{
  this.CreatePlayerAreas(playerAreaClass, tiles, false, true);
}
}

public struct TechLevelSet
{
   public int PlayerAge;
}

public class FactoryTechInfo
{
}

public class UnitTechInfo
{
}

public class MiscTechInfo
{
}

public class MilestoneTechInfo
{
}

public class AnimalCollective
{
}

public enum TerrainPickerRegionType
{
}
