// Stands in for the game's server: the host, its routes, and the custom ad's image.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class GameServerHost
	{
		// `dotnet run --project stubs/GameServer -- --port 5080 [--blocked 2,5]`
		public static void Main (string[] args)
		{
			WebApplication app = Start (Settings.FromArgs (args));
			Console.WriteLine ("Game server stand-in listening on " + Address (app));
			app.WaitForShutdown ();
		}

		// Starts on 127.0.0.1:port (0 picks a free port); stop with app.StopAsync ().
		public static WebApplication Start (int port, string[] blockedUserIds = null)
		{
			Settings settings = new Settings { Port = port };
			settings.SetBlocked (blockedUserIds ?? new string[0]);
			return Start (settings);
		}

		public static WebApplication Start (Settings settings)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder (new WebApplicationOptions { Args = new string[0] });
			builder.Logging.SetMinimumLevel (LogLevel.Warning);
			builder.WebHost.UseUrls ("http://127.0.0.1:" + settings.Port);
			ServerData data = new ServerData (settings);
			builder.Services.AddSingleton (data);
			WebApplication app = builder.Build ();

			Dictionary<string, Func<Dictionary<string, string>, IResult>> routes = new Dictionary<string, Func<Dictionary<string, string>, IResult>> {
				{ "User/add_user", data.AddUser },
				{ "Monthly_revenue/getCurrentMonthTotalRevenue", data.MonthlyRevenue },
				{ "Payment/add_user_payment_email", data.AddPaymentEmail },
				{ "Difficulty_level/getDifficultyLevel", data.DifficultyLevel },
				{ "Credit/get_credit", data.Credit },
				{ "User/check_user_status", data.UserStatus },
				{ "Settings/get_server_time", data.ServerTime },
				{ "Tool/get_tools", data.Tools },
				{ "Advertisement/get_order", data.AdOrder },
				{ "Advertisement/custom_advertisement_detail", data.CustomAdDetail },
				{ "User/get_user_life", data.UserLife },
				{ "User/update_life", data.UpdateLife },
				{ "User/user_invite", data.UserInvite },
				{ "Payment/payment_process", data.PaymentProcess },
			};
			foreach (KeyValuePair<string, Func<Dictionary<string, string>, IResult>> route in routes) {
				Func<Dictionary<string, string>, IResult> answer = route.Value;
				app.Map ("/API/" + route.Key, async (HttpRequest request) => {
					Dictionary<string, string> form = await ReadForm (request);
					lock (data)
						return answer (form);
				});
			}

			// The custom ads' files, as blank images.
			byte[] png = BlankPng (8, 8);
			foreach (ServerCustomAd ad in settings.CustomAds)
				app.MapGet ("/" + ad.FilePath.TrimStart ('/'), () => Results.Bytes (png, "image/png"));

			app.StartAsync ().GetAwaiter ().GetResult ();
			return app;
		}

		// "http://127.0.0.1:NNNN", the port actually bound.
		public static string Address (WebApplication app)
		{
			return app.Urls.First ();
		}

		public static ServerData Data (WebApplication app)
		{
			return app.Services.GetRequiredService<ServerData> ();
		}

		// The query and the url-encoded body, whatever the content type.
		static async Task<Dictionary<string, string>> ReadForm (HttpRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string> ();
			foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in request.Query)
				form [pair.Key] = pair.Value.ToString ();
			string body = await new StreamReader (request.Body).ReadToEndAsync ();
			foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in QueryHelpers.ParseQuery (body))
				form [pair.Key] = pair.Value.ToString ();
			return form;
		}

		// A white RGB PNG of the given size.
		public static byte[] BlankPng (int width, int height)
		{
			MemoryStream raw = new MemoryStream ();
			using (ZLibStream zlib = new ZLibStream (raw, CompressionLevel.Optimal, true)) {
				byte[] row = Enumerable.Repeat ((byte)255, 1 + width * 3).ToArray ();
				row [0] = 0; // filter: none
				for (int y = 0; y < height; y++)
					zlib.Write (row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian (header, 0, (uint)width);
			BigEndian (header, 4, (uint)height);
			header [8] = 8; // bit depth
			header [9] = 2; // colour type: RGB
			Chunk (png, "IHDR", header);
			Chunk (png, "IDAT", raw.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void Chunk (MemoryStream png, string type, byte[] data)
		{
			byte[] bytes = new byte[12 + data.Length];
			BigEndian (bytes, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				bytes [4 + i] = (byte)type [i];
			data.CopyTo (bytes, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= bytes [i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian (bytes, 8 + data.Length, crc ^ 0xFFFFFFFF);
			png.Write (bytes, 0, bytes.Length);
		}

		static void BigEndian (byte[] bytes, int at, uint value)
		{
			for (int i = 0; i < 4; i++)
				bytes [at + i] = (byte)(value >> (24 - 8 * i));
		}
	}
}
