// Stands in for the game's server: its users, kept in memory, and the answer of each request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	public class User
	{
		public int Id;
		public string Device;
		public string Email;
		public int Life;
		public DateTime LifeStartTime;
	}

	public class Payment
	{
		public int UserId;
		public bool Keep;
		public int Price;
		public DateTime Time;
	}

	public class ServerData
	{
		public const string DateFormat = "dd-MM-yyyy HH:mm:ss";

		public Settings Settings;
		public List<User> Users = new List<User> ();
		public List<Payment> Payments = new List<Payment> ();
		// Added to the machine's clock; tests move it on to pass days.
		public TimeSpan ClockShift = TimeSpan.Zero;

		public ServerData (Settings settings)
		{
			Settings = settings;
		}

		public DateTime Now ()
		{
			return DateTime.Now + ClockShift;
		}

		static string Date (DateTime time)
		{
			return time.ToString (DateFormat, CultureInfo.InvariantCulture);
		}

		// A JSON object of string values from name, value pairs.
		static IResult Json (params string[] pairs)
		{
			Dictionary<string, string> body = new Dictionary<string, string> ();
			for (int i = 0; i < pairs.Length; i += 2)
				body [pairs [i]] = pairs [i + 1];
			return Results.Json (body);
		}

		// An answer the scripts read from the body (HTTP 200 with a responseCode).
		static IResult Code (string code, string message)
		{
			return Json ("responseCode", code, "responseMessage", message);
		}

		// An error status: the scripts see www.error and log it.
		static IResult Error (string message)
		{
			return Results.Json (new Dictionary<string, string> { { "responseCode", "400" }, { "responseMessage", message } }, statusCode: 400);
		}

		User Find (Dictionary<string, string> form)
		{
			string id;
			form.TryGetValue ("user_id", out id);
			return Users.FirstOrDefault (u => u.Id.ToString () == id);
		}

		static int? Number (Dictionary<string, string> form, string key)
		{
			string value;
			int number;
			if (form.TryGetValue (key, out value) && int.TryParse (value, out number))
				return number;
			return null;
		}

		// Refills life to the daily attempts once a day has passed; the start time moves on by whole days.
		void Refill (User user)
		{
			int days = (int)Math.Floor ((Now () - user.LifeStartTime).TotalDays);
			if (days >= 1) {
				user.Life = Settings.DailyAttempts;
				user.LifeStartTime = user.LifeStartTime.AddDays (days);
			}
		}

		// The same device keeps its id; a new device gets the next one.
		public IResult AddUser (Dictionary<string, string> form)
		{
			string device;
			if (!form.TryGetValue ("device_unique_identifier", out device) || device.Length == 0)
				return Error ("Missing device_unique_identifier");
			User user = Users.FirstOrDefault (u => u.Device == device);
			if (user == null) {
				user = new User { Id = Users.Count + 1, Device = device, Life = Settings.DailyAttempts, LifeStartTime = Now () };
				Users.Add (user);
			}
			return Json ("user_id", user.Id.ToString ());
		}

		// Sums of this month's kept and donated dollars.
		public IResult MonthlyRevenue (Dictionary<string, string> form)
		{
			DateTime now = Now ();
			IEnumerable<Payment> month = Payments.Where (p => p.Time.Year == now.Year && p.Time.Month == now.Month);
			int rewarded = month.Where (p => p.Keep).Sum (p => p.Price);
			int donated = month.Where (p => !p.Keep).Sum (p => p.Price);
			return Json ("total", (rewarded + donated).ToString (), "rewarded", rewarded.ToString (), "donated", donated.ToString ());
		}

		public IResult AddPaymentEmail (Dictionary<string, string> form)
		{
			User user = Find (form);
			if (user == null)
				return Code ("400", "Unknown user");
			string email;
			form.TryGetValue ("payment_email", out email);
			email = (email ?? "").Trim ();
			int at = email.IndexOf ('@');
			if (at < 1 || at == email.Length - 1)
				return Code ("400", "Invalid e-mail");
			if (Users.Any (u => u != user && string.Equals (u.Email, email, StringComparison.OrdinalIgnoreCase)))
				return Code ("405", "E-mail already used by another user");
			user.Email = email;
			return Code ("200", "E-mail saved");
		}

		public IResult DifficultyLevel (Dictionary<string, string> form)
		{
			return Json ("level", Settings.Level);
		}

		public IResult Credit (Dictionary<string, string> form)
		{
			return Json ("daily_attempts", Settings.DailyAttempts.ToString (),
				"earn_credit_by_inviting", Settings.ExtraAttempts.ToString (),
				"inviting_for_earn_credit", Settings.InvitesForExtraAttempts.ToString ());
		}

		public IResult UserStatus (Dictionary<string, string> form)
		{
			User user = Find (form);
			if (user == null)
				return Error ("Unknown user");
			return Json ("status", Settings.Blocked.Contains (user.Id.ToString ()) ? "0" : "1");
		}

		public IResult ServerTime (Dictionary<string, string> form)
		{
			return Json ("date", Date (Now ()));
		}

		public IResult Tools (Dictionary<string, string> form)
		{
			return Results.Json (Settings.Tools.Select (t => new Dictionary<string, string> {
				{ "tool_name", t.Name }, { "tool_yards", t.Yards.ToString () }, { "tool_invites", t.Invites.ToString () }
			}));
		}

		public IResult AdOrder (Dictionary<string, string> form)
		{
			return Results.Json (Settings.AdOrder.Select (a => new Dictionary<string, string> {
				{ "advertisement_order", a.Order.ToString () }, { "advertisement_id", a.Id.ToString () },
				{ "advertisement_type", a.Type }, { "advertisement_category", a.Category }
			}));
		}

		public IResult CustomAdDetail (Dictionary<string, string> form)
		{
			int? id = Number (form, "custom_advertisement_id");
			ServerCustomAd ad = Settings.CustomAds.FirstOrDefault (a => a.Id == id);
			if (ad == null)
				return Error ("Unknown advertisement");
			return Json ("custom_advertisement_id", ad.Id.ToString (), "custom_advertisement_category", ad.Category.ToString (),
				"custom_advertisement_file_path", ad.FilePath, "custom_advertisement_link", ad.Link);
		}

		// difference_time: seconds since life_start_time.
		public IResult UserLife (Dictionary<string, string> form)
		{
			User user = Find (form);
			if (user == null)
				return Error ("Unknown user");
			Refill (user);
			int seconds = (int)(Now () - user.LifeStartTime).TotalSeconds;
			return Json ("life", user.Life.ToString (), "life_start_time", Date (user.LifeStartTime), "difference_time", seconds.ToString ());
		}

		public IResult UpdateLife (Dictionary<string, string> form)
		{
			User user = Find (form);
			int? life = Number (form, "life");
			if (user == null || life == null)
				return Error (user == null ? "Unknown user" : "Missing life");
			Refill (user);
			user.Life = Math.Max (0, life.Value);
			return Json ("life_start_time", Date (user.LifeStartTime));
		}

		public IResult UserInvite (Dictionary<string, string> form)
		{
			User user = Find (form);
			if (user == null)
				return Error ("Unknown user");
			Refill (user);
			user.Life += Settings.ExtraAttempts;
			return Json ("life", user.Life.ToString ());
		}

		// payment_action 0 = keep (needs a saved e-mail), 1 = donate.
		public IResult PaymentProcess (Dictionary<string, string> form)
		{
			User user = Find (form);
			int? action = Number (form, "payment_action");
			int? price = Number (form, "price");
			if (user == null)
				return Code ("400", "Unknown user");
			if ((action != 0 && action != 1) || price == null || price < 0)
				return Code ("400", "Bad payment_action or price");
			if (action == 0 && string.IsNullOrEmpty (user.Email))
				return Code ("400", "No payment e-mail saved");
			Payments.Add (new Payment { UserId = user.Id, Keep = action == 0, Price = price.Value, Time = Now () });
			return Code ("200", action == 0 ? "Dollar kept" : "Dollar donated");
		}
	}
}
