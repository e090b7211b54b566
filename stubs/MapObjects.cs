// Stand-in for the game's random-map engine, a host that can't be had here: its areas, object
// definitions, groupings, classes and constraints, with only the members the script calls. Every
// call is logged under the object's name; a placement puts its units at the point it names.
using System.Collections.Generic;
using System.Linq;

public enum GroupingRotationType { None, Random }

public class Class
{
  readonly string name;
  public Class(string name) { this.name = name; }
  public override string ToString() => name;
}

public class Constraint
{
  readonly string name;
  protected Constraint(string name) { this.name = name; }
  public override string ToString() => name;
}

public class EdgeDistanceConstraint : Constraint
{
  public EdgeDistanceConstraint(string name, Area area, float distance) : base(name) { }
}

public class ClassDistanceConstraint : Constraint
{
  public ClassDistanceConstraint(string name, Class avoid, float distance) : base(name) { }
}

public class Area
{
  readonly string name;
  // Location as map fractions; the map's centre until set.
  internal float X = 0.5f, Z = 0.5f;

  public Area(string name) { this.name = name; }
  public override string ToString() => name;

  void Log(string call, params object[] args) => RandomMap.Log(name + "." + call, args);

  public void SetAsPlayersArea(int player) => Log(nameof(SetAsPlayersArea), player);
  public void SetSize(float min, float max) => Log(nameof(SetSize), min, max);
  public void AddToClass(Class areaClass) => Log(nameof(AddToClass), areaClass);
  public void SetCoherence(float coherence) => Log(nameof(SetCoherence), coherence);
  public void SetTerrainType(string terrain) => Log(nameof(SetTerrainType), terrain);
  public void SetMinBlobs(int blobs) => Log(nameof(SetMinBlobs), blobs);
  public void SetMaxBlobs(int blobs) => Log(nameof(SetMaxBlobs), blobs);
  public void SetWarnFailure(bool warn) => Log(nameof(SetWarnFailure), warn);
  public void SetQuest(bool quest) => Log(nameof(SetQuest), quest);

  public void SetToPlayerLoc(int player)
  {
    RandomMap.GetPlayerLocation(player, out X, out Z);
    Log(nameof(SetToPlayerLoc), player);
  }

  public void Build()
  {
    RandomMap.RegisterArea(this);
    GetLocation(out float x, out float z);
    Log(nameof(Build));
    RandomMap.Result("at " + RandomMap.GetTriggerLocationString(x, z));
  }

  // In meters.
  public void GetLocation(out float x, out float z)
  {
    x = RandomMap.XFractionToMeters(X);
    z = RandomMap.ZFractionToMeters(Z);
  }
}

// What ObjectDef and Grouping share: a name, its class and constraints, and placement.
public abstract class Placeable
{
  protected readonly string name;
  public readonly int mID = RandomMap.NewDefID();

  protected Placeable(string name, params object[] args)
  {
    this.name = name;
    Log(GetType().Name, args);
  }

  protected void Log(string call, params object[] args) => RandomMap.Log(name + "." + call, args);

  // How many units one placement puts down.
  protected abstract int UnitsEach { get; }

  public void AddToClass(Class placeableClass) => Log(nameof(AddToClass), placeableClass);
  public void AddConstraint(Constraint constraint) => Log(nameof(AddConstraint), constraint);
  public void PlaceInArea(int player, Area area, int count) => Place(nameof(PlaceInArea), player, area, count);
  public void PlaceAtAreaLoc(int player, Area area, int count) => Place(nameof(PlaceAtAreaLoc), player, area, count);

  void Place(string call, int player, Area area, int count)
  {
    area.GetLocation(out float x, out float z);
    Log(call, player, area, count);
    PlaceUnits(player, count, x, z);
  }

  protected void PlaceUnits(int player, int count, float x, float z)
  {
    List<string> placed = new List<string>();
    for (int i = 0; i < count * UnitsEach; i++)
      placed.Add(RandomMap.PlaceUnit(player, mID, x, z));
    RandomMap.Result(placed.Count == 0 ? "nothing" : string.Join("; ", placed));
  }
}

public class ObjectDef : Placeable
{
  readonly List<int> itemCounts = new List<int>();

  public ObjectDef(string name) : base(name) { }

  protected override int UnitsEach => itemCounts.Sum();

  public bool AddItem(string unit, int count, float clusterDistance)
  {
    Log(nameof(AddItem), unit, count, clusterDistance);
    if (string.IsNullOrEmpty(unit))
      return false;
    itemCounts.Add(count);
    return true;
  }

  public void SetQuestTargetIndicator(string effect) => Log(nameof(SetQuestTargetIndicator), effect);
  public void SetMinDistance(float distance) => Log(nameof(SetMinDistance), distance);
  public void SetMaxDistance(float distance) => Log(nameof(SetMaxDistance), distance);

  // At map fractions.
  public void PlaceAtLoc(int player, float x, float z, int count)
  {
    Log(nameof(PlaceAtLoc), player, x, z, count);
    PlaceUnits(player, count, RandomMap.XFractionToMeters(x), RandomMap.ZFractionToMeters(z));
  }

  public int GetUnitPlacedOfPlayer(int player) => RandomMap.GetUnitPlacedOfPlayer(mID, player);
}

public class Grouping : Placeable
{
  public Grouping(string name, string data) : base(name, data) { }

  protected override int UnitsEach => 1;

  public void SetGroupingPlaceOffMapOK(bool ok) => Log(nameof(SetGroupingPlaceOffMapOK), ok);
  public void SetRotationType(GroupingRotationType rotation) => Log(nameof(SetRotationType), rotation);
  public void SetRotateUnitOrientations(bool rotate) => Log(nameof(SetRotateUnitOrientations), rotate);

  // In meters.
  public void PlaceAtPoint(int player, float x, float z)
  {
    Log(nameof(PlaceAtPoint), player, x, z);
    PlaceUnits(player, 1, x, z);
  }
}
