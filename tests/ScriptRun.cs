using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The engine stand-in keeps the map in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class ScriptRun
{
  public const string Players = "size, 400\nplayer, human, 0.125, 0.125\nplayer, ai, 0.875, 0.125\nplayer, human, 0.125, 0.875\nplayer, ai, 0.875, 0.875\n";
  public const string QuestAreas = "area, Player1, 0.125, 0.125\narea, Quest_Area_A, 0.25, 0.5\narea, Quest_Area_B, 0.5, 0.25\narea, Quest_Area_C, 0.5, 0.5\narea, Quest_Area_D, 0.75, 0.5\narea, Quest_Area_E, 0.5, 0.75\n";

  static void SetVariables(string scenario, string[] variables)
  {
    RandomMap.Variables.Clear();
    if (scenario != null)
    {
      string file = Path.GetTempFileName();
      File.WriteAllText(file, scenario);
      RandomMap.Variables["scenarioFile"] = file;
    }
    foreach (string[] pair in variables.Select(v => v.Split('=', 2)))
      RandomMap.Variables[pair[0]] = pair[1];
  }

  // As the launcher runs the script; gives the stand-in's log.
  public static List<string> Main(string scenario, params string[] variables)
  {
    SetVariables(scenario, variables);
    new RMScript().Main();
    return RandomMap.MapLog;
  }

  // The script made as the launcher makes it, with the scenario loaded, for calling its helpers; the
  // log then holds only what the helpers do.
  public static RMScript Loaded(string scenario)
  {
    SetVariables(scenario, new string[0]);
    RMScript script = new RMScript();
    RandomMap.InitializeFromScenario(RandomMap.Variables["scenarioFile"]);
    RandomMap.MapLog.Clear();
    return script;
  }

  public static object Call(RMScript script, string method, params object[] args)
  {
    return typeof(RMScript).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
      .Single(m => m.Name == method && m.GetParameters().Length == args.Length)
      .Invoke(script, args);
  }

  public static bool Has(this List<string> log, string text) => log.Any(line => line.Contains(text));
}
