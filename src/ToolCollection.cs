using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

/// <summary>
/// A tool as the server lists it: its name, hitting range in yards and the invites that unlock it.
/// </summary>
public class Tool
{
	public string Name;
	public float Yards;
	public float Invites;
}

/// <summary>
/// The tools from the server's Tool/get_tools answer; empty until that answer arrives.
/// </summary>
public static class ToolCollection
{
	public static List<Tool> List = new List<Tool> ();

	/// <summary>
	/// The answer is an array of objects whose values are strings, e.g.
	/// [{"tool_name":"Stick","tool_yards":"1600","tool_invites":"0"}]. Replaces the list.
	/// </summary>
	public static void LoadToolList (string json)
	{
		List<Tool> tools = new List<Tool> ();
		var JSON = JSONNode.Parse (json);
		foreach (JSONNode item in JSON.AsArray) {
			Tool tool = new Tool ();
			tool.Name = item["tool_name"];
			tool.Yards = float.Parse (item["tool_yards"], CultureInfo.InvariantCulture);
			tool.Invites = float.Parse (item["tool_invites"], CultureInfo.InvariantCulture);
			tools.Add (tool);
		}
		List = tools;
	}
}
