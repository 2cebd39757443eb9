/*
 * Static date and time helpers: one splits a second count into day, hour, minute and second
 * fields, others format or subtract date strings read with DateTime.Parse. Another pair measures
 * the time between saveNowTime and getSuspendTime, and getInstallInterval buckets the days since
 * the install date kept in UserData.
 */
using System;

public class TimeManager {

	/// <summary>
	/// Shared by saveNowTime and getSuspendTime; saveNowTime must run first.
	/// </summary>
	public static DateTime save_time;

	#region GetTime

	public static TimeData getTimeData(int seconds){
		TimeData td = new TimeData ();
		// 90061 seconds gives day 1, hour 1, minutes 1, seconds 1; year and month stay 0.
		td.day = seconds / 60 / 60 / 24;
		td.hour = seconds / 60 / 60 % 24;
		td.minutes = seconds / 60 % 60;
		td.seconds = seconds % 60;
		return td;
	}

	public static string getFormatDateTimeString(string baseString, string formatString){
		return DateTime.Parse (baseString).ToString (formatString);
	}

	#endregion


	public static string getIntervalTime(string beforeTime, string afterTime){
		DateTime beforeDt = DateTime.Parse(beforeTime);
		DateTime afterDt = DateTime.Parse(afterTime);
		// Returns TimeSpan text, which is negative when afterTime is earlier than beforeTime.
		return (afterDt - beforeDt).ToString();
	}

	#region SuspendTime

	public static void saveNowTime() {
		save_time = DateTime.Now;
	}

	public static int getSuspendTime() {
		// Truncated to whole seconds.
		return (int)(DateTime.Now - save_time).TotalSeconds;
	}

	#endregion

	#region InstallDate

	public static string getNowDateString(){
		// Short date in the current culture; getInstallInterval parses it back.
		return DateTime.Now.ToShortDateString();
	}

	/// <summary>
	/// インストール日時をゲームスタートした初回時に保存する
	/// </summary>
	public static void saveInstallDate() {
		if(string.IsNullOrEmpty(UserData.installDate)) {
			UserData.installDate = getNowDateString();
		}
	}

	public static string getInstallInterval() {
		string pattern = "0";
		if(!string.IsNullOrEmpty(UserData.installDate)) {
			DateTime installDate = DateTime.Parse(UserData.installDate);

			TimeSpan ts = DateTime.Now - installDate;
			// Counts whole days only: 3 days 23 hours counts as 3 and falls in "1-3". A missing
			// install date also yields "0".
			int days = ts.Days;

			if(days == 0) {
				pattern = "0";
			} else if(1 <= days && days <= 3) {
				pattern = "1-3";
			} else if(4 <= days && days <= 7) {
				pattern = "4-7";
			} else if(8 <= days && days <= 14) {
				pattern = "8-14";
			} else if(15 <= days && days <= 27) {
				pattern = "15-27";
			} else if(28 <= days && days <= 90) {
				pattern = "28-90";
			} else {
				pattern = "91-";
			}
		}
		return pattern;
	}

	#endregion

	public class TimeData{
		public int year = 0;
		public int month = 0;
		public int day = 0;
		public int hour = 0;
		public int minutes = 0;
		public int seconds = 0;

		/// <summary>
		/// Placeholders {0} to {5} map to year, month, day, hour, minutes and seconds.
		/// </summary>
		public string getFormat(string format){
			return string.Format(format, year, month, day, hour, minutes, seconds);
		}

	}
}
