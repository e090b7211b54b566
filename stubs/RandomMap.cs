// Stand-in for the game's random-map engine, a host that can't be had here: the base class that the
// map script derives from. It keeps the current map in static state, reset when a RandomMap is made,
// and logs every call that changes the map or its triggers. Only the members the script calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public abstract class RandomMap
{
  class Player { public string Type; public float X, Z; }
  class ExternObj { public string Type, Name, Area, Data; public int Team, Count; public string[] Flags; }
  class Unit { public int ID, Player, DefID; public float X, Z; }

  const float DefaultMapMeters = 400f;
  const float TileMeters = 2f;

  // Set by the launcher or a test; a new RandomMap keeps them.
  public static readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
  public static readonly List<string> MapLog = new List<string>();
  public static string Status = "";

  static readonly List<Player> players = new List<Player>();
  static readonly List<ExternObj> externObjs = new List<ExternObj>();
  static readonly Dictionary<string, Area> areas = new Dictionary<string, Area>();
  static readonly List<Unit> units = new List<Unit>();
  static readonly Dictionary<int, List<int>> armies = new Dictionary<int, List<int>>();
  static float mapMeters;
  static int triggerCount, currentTrigger, defCount;
  static Random random;

  protected RandomMap()
  {
    MapLog.Clear();
    Status = "";
    players.Clear();
    externObjs.Clear();
    areas.Clear();
    units.Clear();
    armies.Clear();
    players.Add(new Player { Type = "nature", X = 0.5f, Z = 0.5f });
    mapMeters = DefaultMapMeters;
    triggerCount = currentTrigger = defCount = 0;
    random = Variables.TryGetValue("seed", out string seed) ? new Random(int.Parse(seed, CultureInfo.InvariantCulture)) : new Random();
  }

  public abstract void Main();

  public int cNumberPlayers => players.Count;
  public int cNumberExternalObjects => externObjs.Count;

  internal static string Text(object value) => value switch
  {
    null => "null",
    bool flag => flag ? "true" : "false",
    IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
    _ => value.ToString(),
  };

  internal static void Log(string call, params object[] args) => MapLog.Add(call + "(" + string.Join(", ", args.Select(Text)) + ")");

  // What the call logged last gave.
  internal static void Result(string text) => MapLog[^1] += " -> " + text;

  static void InTrigger(string call, params object[] args) => Log("T" + currentTrigger + ": " + call, args);

  static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

  // One line a record, fields split by commas; '#' starts a comment:
  //   size, meters | player, human|ai|spectator, x, z | area, name, x, z
  //   object, proto|group, name, area, team, count, data[, flags: center indicator rotate orient]
  public static void InitializeFromScenario(string file)
  {
    Log(nameof(InitializeFromScenario), file);
    foreach (string line in File.ReadAllLines(file))
    {
      string[] f = line.Split('#')[0].Split(',').Select(s => s.Trim()).ToArray();
      if (f[0] == "size")
        mapMeters = Number(f[1]);
      else if (f[0] == "player")
        players.Add(new Player { Type = f[1], X = Number(f[2]), Z = Number(f[3]) });
      else if (f[0] == "area")
        areas[f[1]] = new Area(f[1]) { X = Number(f[2]), Z = Number(f[3]) };
      else if (f[0] == "object")
        externObjs.Add(new ExternObj { Type = f[1], Name = f[2], Area = f[3], Team = int.Parse(f[4]), Count = int.Parse(f[5]), Data = f[6], Flags = f.Length > 7 ? f[7].Split(' ') : new string[0] });
    }
  }

  public static string ExternObjGetType(int i) => externObjs[i].Type;
  public static string ExternObjGetName(int i) => externObjs[i].Name;
  public static string ExternObjGetArea(int i) => externObjs[i].Area;
  public static int ExternObjGetTeam(int i) => externObjs[i].Team;
  public static int ExternObjGetCount(int i) => externObjs[i].Count;
  public static string ExternObjGetData(int i) => externObjs[i].Data;
  public static bool ExternObjGetForceToCenter(int i) => externObjs[i].Flags.Contains("center");
  public static bool ExternObjGetUseQuestTargetIndicator(int i) => externObjs[i].Flags.Contains("indicator");
  public static GroupingRotationType ExternObjGetGroupingRotationType(int i) => externObjs[i].Flags.Contains("rotate") ? GroupingRotationType.Random : GroupingRotationType.None;
  public static bool ExternObjGetGroupingRotateUnitOrientations(int i) => externObjs[i].Flags.Contains("orient");

  public static bool IsPlayerHuman(int player) => players[player].Type == "human";
  public static bool IsPlayerSpectator(int player) => players[player].Type == "spectator";
  internal static void GetPlayerLocation(int player, out float x, out float z) { x = players[player].X; z = players[player].Z; }

  public static Area FindArea(string name) => areas.TryGetValue(name, out Area area) ? area : null;
  internal static void RegisterArea(Area area) => areas[area.ToString()] = area;

  public static float XFractionToMeters(float fraction) => fraction * mapMeters;
  public static float ZFractionToMeters(float fraction) => fraction * mapMeters;
  public static float AreaTilesToFraction(int tiles) => tiles / (mapMeters / TileMeters * (mapMeters / TileMeters));
  public static string GetTriggerLocationString(float x, float z) => Text(x) + "," + Text(z);

  public static string VariableGet(string name, string defaultValue) => Variables.TryGetValue(name, out string value) ? value : defaultValue;
  public static void GetTerrain(string name) => Log(nameof(GetTerrain), name);
  public static void SetSkipBeautify(bool skip) => Log(nameof(SetSkipBeautify), skip);

  public static void SetStatusText(string text, float progress)
  {
    Status = text;
    Log(nameof(SetStatusText), text, progress);
  }

  public static int RandInt(int min, int max)
  {
    int value = random.Next(min, max + 1);
    Log(nameof(RandInt), min, max);
    Result(Text(value));
    return value;
  }

  internal static int NewDefID() => defCount++;

  // Places one unit at (x, z) meters and tells where.
  internal static string PlaceUnit(int player, int defID, float x, float z)
  {
    units.Add(new Unit { ID = units.Count + 1, Player = player, DefID = defID, X = x, Z = z });
    return "unit " + units.Count + " at " + GetTriggerLocationString(x, z);
  }

  internal static int GetUnitPlacedOfPlayer(int defID, int player) => units.FindLast(u => u.DefID == defID && u.Player == player)?.ID ?? -1;

  public static void GetUnitPosition(int unitID, out float x, out float z)
  {
    Unit unit = units.Find(u => u.ID == unitID);
    x = unit?.X ?? 0f;
    z = unit?.Z ?? 0f;
  }

  public static int CreateArmy(int player, string name)
  {
    armies[armies.Count + 1] = new List<int>();
    Log(nameof(CreateArmy), player, name);
    Result("army " + armies.Count);
    return armies.Count;
  }

  public static void AddUnitsToArmy(int player, int army, int defID)
  {
    armies[army].AddRange(units.Where(u => u.DefID == defID && u.Player == player).Select(u => u.ID));
    Log(nameof(AddUnitsToArmy), player, army, defID);
    Result("units " + string.Join(" ", armies[army]));
  }

  public static int CreateTrigger(string name, bool active, bool runImmediately) => NewTrigger(name, active, runImmediately);
  public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop) => NewTrigger(name, active, runImmediately, loop);
  public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop, int priority, bool option1, bool option2) => NewTrigger(name, active, runImmediately, loop, priority, option1, option2);

  static int NewTrigger(params object[] args)
  {
    currentTrigger = triggerCount++;
    Log(nameof(CreateTrigger), args);
    Result("T" + currentTrigger);
    return currentTrigger;
  }

  public static void SwitchToTrigger(int trigger)
  {
    currentTrigger = trigger;
    Log(nameof(SwitchToTrigger), trigger);
  }

  public static void SetTriggerActive(bool active) => InTrigger(nameof(SetTriggerActive), active);
  public static void SetTriggerPriority(int priority) => InTrigger(nameof(SetTriggerPriority), priority);
  public static void TriggerCondition_Timer(float seconds) => InTrigger(nameof(TriggerCondition_Timer), seconds);
  public static void TriggerCondition_ArmyDistanceToPoint(int player, int army, string loc, string op, float distance) => InTrigger(nameof(TriggerCondition_ArmyDistanceToPoint), player, army, loc, op, distance);
  public static void TriggerCondition_PlayerUnitCount(int player, string unitType, string op, int count) => InTrigger(nameof(TriggerCondition_PlayerUnitCount), player, unitType, op, count);
  public static void TriggerCondition_QuestVarCheck(string name, string op, int value) => InTrigger(nameof(TriggerCondition_QuestVarCheck), name, op, value);
  public static void TriggerCondition_PlayerPopulation(int player, string op, int count) => InTrigger(nameof(TriggerCondition_PlayerPopulation), player, op, count);
  public static void TriggerCondition_ArmyIsAlive(int player, int army) => InTrigger(nameof(TriggerCondition_ArmyIsAlive), player, army);
  public static void TriggerEffect_ArmyMove(int player, int army, string loc, string run) => InTrigger(nameof(TriggerEffect_ArmyMove), player, army, loc, run);
  public static void TriggerEffect_ArmyMove(int player, int army, string loc, string run, int loopTrigger) => InTrigger(nameof(TriggerEffect_ArmyMove), player, army, loc, run, loopTrigger);
  public static void TriggerEffect_ArmyDeploy(int player, int army, string unitType, string loc, int count, string run) => InTrigger(nameof(TriggerEffect_ArmyDeploy), player, army, unitType, loc, count, run);
  public static void TriggerEffect_FireEvent(int trigger) => InTrigger(nameof(TriggerEffect_FireEvent), trigger);
  public static void TriggerEffect_SetTechStatus(int player, int tech, int status) => InTrigger(nameof(TriggerEffect_SetTechStatus), player, tech, status);
  public static void TriggerEffect_ForbidUnitsBySuffix(int player, string suffix) => InTrigger(nameof(TriggerEffect_ForbidUnitsBySuffix), player, suffix);
  public static void TriggerEffect_QuestVarSet(string name, int value) => InTrigger(nameof(TriggerEffect_QuestVarSet), name, value);
  public static void TriggerEffect_SetNuggetGuardianStats(float hitpoints, float meleeDps, float rangedDps) => InTrigger(nameof(TriggerEffect_SetNuggetGuardianStats), hitpoints, meleeDps, rangedDps);
}
