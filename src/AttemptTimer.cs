/*
 * Keeps a local copy of the server clock, moved forward one second at a time by a
 * System.Timers.Timer. Against it, the class measures the time left until the daily refresh. The
 * refresh moment is today's server date combined with the time of day that DBManager stores,
 * pushed one day ahead if that moment has already passed.
 */
using UnityEngine;
using System.Timers;
using System;
using System.Globalization;

public class AttemptTimer
{
	static System.DateTime CurrentServerTime;
	static System.DateTime NextServerTimeForRefresh;
	static System.TimeSpan TimeDifference;

	public static bool IsAttemptOverPopupDisplayed = false;

	public static Timer timer =null;
	public static void StartAttemptResetTimer(System.DateTime CurrentServerTimeValue)
	{
		CurrentServerTime = CurrentServerTimeValue;
		string CurrentData = CurrentServerTime.ToString ("dd-MM-yyyy") + " " + DBManager.LastServerTime();
		// Example: server time 10-12 18:00 and stored time "06:00:00" give 10-12 06:00, which has
		// passed, so the refresh becomes 11-12 06:00, 12 hours ahead. The stored time must be in
		// HH:mm:ss form.
		NextServerTimeForRefresh = System.DateTime.ParseExact (CurrentData, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		if (NextServerTimeForRefresh <= CurrentServerTime) 
		{
			NextServerTimeForRefresh = NextServerTimeForRefresh.AddDays (1);
		}
		 TimeDifference= NextServerTimeForRefresh- CurrentServerTime;

		UpdateCurrentServerTime ();
	}

	/// <summary>
	/// Stops any earlier timer first, so only one timer advances the clock. Elapsed runs on a
	/// thread pool thread, not Unity's main thread.
	/// </summary>
	public static void UpdateCurrentServerTime()
	{
		if (timer != null)
		{
			timer.Stop ();
		}
		timer = new Timer ();
		//Interval of timer in miliseconds
		timer.Interval = 1000;
		//Event Raising when timer elpased time is "1000" miliseconds
		timer.Elapsed += new ElapsedEventHandler (timer_Elapsed);
		timer.Start ();
		
	}
	
	static void timer_Elapsed(object sender, ElapsedEventArgs e)
	{
		//Counting seconds 
		CurrentServerTime = CurrentServerTime.AddSeconds (1);
	}

	/// <summary>
	/// Reads as hh:mm:ss, for example "11:59:58". The target is not moved forward here, so after
	/// the refresh moment the result is negative.
	/// </summary>
	public static string RemainingTimeToRefresh()
	{
		TimeDifference= NextServerTimeForRefresh- CurrentServerTime;
		return TimeDifference.ToString();
	}

	public static void SetDefaultTimes()
	{
		// The fixed 04:00 target falls before 05:00, so it is moved to the next day, leaving 23
		// hours.
		CurrentServerTime = System.DateTime.ParseExact ("10-12-2016 05:00:00", "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		NextServerTimeForRefresh = System.DateTime.ParseExact ("10-12-2016 04:00:00", "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);

		if (NextServerTimeForRefresh <= CurrentServerTime) 
		{
			NextServerTimeForRefresh = NextServerTimeForRefresh.AddDays (1);
		}
		TimeDifference= NextServerTimeForRefresh- CurrentServerTime;
		
		UpdateCurrentServerTime ();
	}
}
