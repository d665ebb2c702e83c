// Stands in for the game's server: the settings its answers are computed from.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace GameServer
{
	public class ServerTool
	{
		public string Name;
		public int Yards;
		public int Invites;
	}

	// One entry of the ad order; Type is "CUSTOM" or "NETWORK".
	public class ServerAdOrder
	{
		public int Order;
		public int Id;
		public string Type;
		public string Category;
	}

	// A custom ad; Category 1 = IMAGE, 2 = VIDEO.
	public class ServerCustomAd
	{
		public int Id;
		public int Category;
		public string FilePath;
		public string Link;
	}

	public class Settings
	{
		public int Port = 5080;
		public int DailyAttempts = 5;
		public int ExtraAttempts = 3;
		public int InvitesForExtraAttempts = 3;
		public string Level = "E";
		public HashSet<string> Blocked = new HashSet<string> ();

		public List<ServerTool> Tools = new List<ServerTool> {
			new ServerTool { Name = "Stick", Yards = 1600, Invites = 0 },
			new ServerTool { Name = "Tennis Racket", Yards = 2000, Invites = 3 },
			new ServerTool { Name = "Baseball", Yards = 2500, Invites = 5 },
			new ServerTool { Name = "Slingshot", Yards = 3000, Invites = 7 },
			new ServerTool { Name = "Golf Club", Yards = 4000, Invites = 10 },
			new ServerTool { Name = "Cannon", Yards = 5000, Invites = 15 },
		};

		public List<ServerAdOrder> AdOrder = new List<ServerAdOrder> {
			new ServerAdOrder { Order = 1, Id = 1, Type = "CUSTOM", Category = "1" },
			new ServerAdOrder { Order = 2, Id = 2, Type = "NETWORK", Category = "2" },
		};

		public List<ServerCustomAd> CustomAds = new List<ServerCustomAd> {
			new ServerCustomAd { Id = 1, Category = 1, FilePath = "uploads/ads/1.png", Link = "http://www.example.com/" },
		};

		// Reads Port, Urls, DailyAttempts, ExtraAttempts, InvitesForExtraAttempts, Level and Blocked
		// (ids separated by commas) from the command line, e.g. `--port 5080 --blocked 2,5`.
		public static Settings FromArgs (string[] args)
		{
			IConfiguration config = new ConfigurationBuilder ().AddCommandLine (args).Build ();
			Settings settings = new Settings ();
			settings.Port = Int (config, "Port", settings.Port);
			settings.DailyAttempts = Int (config, "DailyAttempts", settings.DailyAttempts);
			settings.ExtraAttempts = Int (config, "ExtraAttempts", settings.ExtraAttempts);
			settings.InvitesForExtraAttempts = Int (config, "InvitesForExtraAttempts", settings.InvitesForExtraAttempts);
			settings.Level = config ["Level"] ?? settings.Level;
			settings.SetBlocked ((config ["Blocked"] ?? "").Split (','));
			string urls = config ["Urls"];
			if (urls != null)
				settings.Port = new Uri (urls.Split (';') [0]).Port;
			return settings;
		}

		public void SetBlocked (IEnumerable<string> ids)
		{
			Blocked = new HashSet<string> (ids.Select (id => id.Trim ()).Where (id => id.Length > 0));
		}

		static int Int (IConfiguration config, string key, int fallback)
		{
			string value = config [key];
			return value == null ? fallback : int.Parse (value);
		}
	}
}
