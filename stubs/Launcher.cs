// Stand-in for the game's random-map engine, a host that can't be had here: the engine's part of a
// run, no more. Sets the variables from name=value arguments, creates the script, calls Main() and
// prints what the map now holds and the final status.
using System;

public static class Launcher
{
  public static void Main(string[] args)
  {
    foreach (string arg in args)
    {
      string[] pair = arg.Split('=', 2);
      RandomMap.Variables[pair[0]] = pair.Length > 1 ? pair[1] : "";
    }
    new RMScript().Main();
    foreach (string line in RandomMap.MapLog)
      Console.WriteLine(line);
    Console.WriteLine("Status: " + RandomMap.Status);
  }
}
