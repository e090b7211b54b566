using Xunit;

public class ExternalObjectTests
{
  [Fact]
  public void PlaceExternalObjects_FollowsTheEntriesRules()
  {
    var log = ScriptRun.Main(ScriptRun.Players + ScriptRun.QuestAreas +
      "object, proto, Lost, Nowhere, 0, 1, Chest\n" +
      "object, proto, Traitor, Quest_Area_A, -1, 1, Chest\n" +
      "object, proto, Empty, Quest_Area_A, 0, 1, \n" +
      "object, proto, Listed, Quest_Area_A, 0, 0, Chest\n" +
      "object, proto, Marked, Quest_Area_B, 1, 1, Chest, indicator\n" +
      "object, proto, Centred, Quest_Area_C, 2, 2, Chest, center\n" +
      "object, group, Camp, Quest_Area_D, 4, 1, Groupings\\Camp_01, rotate\n", "seed=1");

    // A check for "Lost." fails on any call logged under that name, the constructor included. So
    // Lost (an area not in the scenario), Traitor (team -1) and Empty (no data) must not even get
    // a definition, while Listed, with count 0, may be defined but never placed.
    foreach (string skipped in new[] { "Lost.", "Traitor.", "Empty.", "Listed.Place" })
      Assert.False(log.Has(skipped), skipped);
    // Units number in placement order across the run. Quest_Area_B at 0.5, 0.25 gives 200,100.
    // Centred's count of 2 puts two units on Quest_Area_C's spot, 200,200, and Camp lands on
    // Quest_Area_D at 300,200.
    foreach (string expected in new[] {
      "Listed.ObjectDef()",
      "Marked.SetQuestTargetIndicator(Effects\\GamePlay\\Highlight\\Highlight.xml)",
      "Marked.PlaceInArea(1, Quest_Area_B, 1) -> unit 1 at 200,100",
      "Centred.AddToClass(questTargets)",
      "Centred.PlaceAtAreaLoc(2, Quest_Area_C, 2) -> unit 2 at 200,200; unit 3 at 200,200",
      "Camp.SetGroupingPlaceOffMapOK(true)",
      "Camp.SetRotationType(Random)",
      "Camp.PlaceInArea(4, Quest_Area_D, 1) -> unit 4 at 300,200" })
      Assert.True(log.Has(expected), expected);
  }

  [Fact]
  public void CreatePlayerAreas_CentresQuestTargetsInTheAreaItNamed()
  {
    RMScript script = ScriptRun.Loaded("size, 400\nplayer, human, 0.125, 0.125\nplayer, ai, 0.875, 0.125\n" +
      "player, human, 0.125, 0.875\nplayer, spectator, 0.875, 0.875\nobject, proto, Guard, Player2, 3, 1, Chest\n");
    Class areaClass = new Class("player areas");

    ScriptRun.Call(script, "CreatePlayerAreas", areaClass, 400);
    ScriptRun.Call(script, "PlaceExternalObjects", areaClass);

    // Player2 is built at player 3's spot, 0.125, 0.875, which is 50,350 meters, and no area named
    // Player3 may appear.
    Assert.True(RandomMap.MapLog.Has("Player1.Build() -> at 50,50"));
    Assert.True(RandomMap.MapLog.Has("Player2.Build() -> at 50,350"));
    Assert.False(RandomMap.MapLog.Has("Player3."));
    Assert.True(RandomMap.MapLog.Has("Guard.PlaceAtAreaLoc(3, Player2, 1) -> unit 1 at 50,350"));
  }
}
