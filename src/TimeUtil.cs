/*
 * Converts between DateTime values and second-based Unix timestamps, and formats time spans as
 * text. String stamps go through StampToDateTime to local time and are measured against the local
 * clock. The countdowns to midnight all use GetTomorrowBeginTime. Three static StringBuilders are
 * reused between calls, so each formatter clears its buffer first. IsNextDay uses only the two
 * static second counters.
 */
using System;
using System.Text;
using UnityEngine;

public class TimeUtil
{
	private static StringBuilder timeSpanTime = new StringBuilder();
	/// <summary>
	/// Second counts read by IsNextDay, which compares the server time with the UTC+8 midnight of
	/// the last login day.
	/// </summary>
	public static long currentServerTime;
	public static long lastLoginTime;

	/// <summary>
	/// 获得时间戳
	/// </summary>
	public static long GetTimeStamp()
	{
		DateTime ts = DateTime.Now;
		ts = ts.ToUniversalTime();
		// The constant is the tick count of the Unix epoch, so the result is whole seconds since
		// the epoch in UTC, truncated by the integer division.
		return (ts.Ticks - 621355968000000000L) / TimeSpan.TicksPerSecond;
	}

	/// <summary>
	/// 获得时间戳
	/// </summary>
	public static long GetTimeStamp(DateTime dateTime)
	{
		return (dateTime.ToUniversalTime().Ticks - 621355968000000000L) / TimeSpan.TicksPerSecond;
	}

	//时间戳转时间
	public static System.DateTime StampToDateTime(string timeStamp)
	{
		// The stamp is read as seconds, and appending seven zeros multiplies it by the ticks per
		// second: "60" becomes 600000000 ticks, one minute after the local epoch. A stamp with a
		// decimal point makes long.Parse throw.
		DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long lTime = long.Parse(timeStamp + "0000000");
		TimeSpan toNow = new TimeSpan(lTime);
		return dateTimeStart.Add(toNow);
	}

	/// <summary> 
	/// 获取距离明天零点的时间
	/// </summary> 
	public static TimeSpan GetTomorrowBeginTime()
	{
		// Duration makes the span positive. At 22:30:00 it is 01:30:00, and exactly at midnight it
		// is a full day, so Hours reads 0 and Days reads 1.
		DateTime dtBegin = DateTime.Now;
		DateTime dtNow = DateTime.Now.AddDays(1).Date;
		TimeSpan spNow = new TimeSpan(dtBegin.Ticks);
		TimeSpan spTomorrow = new TimeSpan(dtNow.Ticks);
		return spNow.Subtract(spTomorrow).Duration();
	}

	/// <summary> 
	/// 获取时间戳相差的时间
	/// </summary> 
	public static TimeSpan GetTimeSpanTime(string time)
	{
		DateTime dtNow = DateTime.Now;
		DateTime dtBegin = StampToDateTime(time);
		TimeSpan spNow = new TimeSpan(dtNow.Ticks);
		TimeSpan spTomorrow = new TimeSpan(dtBegin.Ticks);

		// A stamp that is now or already past gives a zero span, so the countdown never goes
		// negative.
		TimeSpan t = new TimeSpan();
		if (spNow < spTomorrow)
		{
			t = spNow.Subtract(spTomorrow).Duration();
		}
		return t;
	}

	/// <summary> 
	/// 将剩余时间格式化为 天:时:分:秒
	/// </summary> 
	public static string GetTimeSpanTimeString(string time,out int seconds)
	{
		timeSpanTime.Clear();
		TimeSpan ts = GetTimeSpanTime(time);
		// Days get at least two digits and the other fields exactly two: 1 day 2 h 3 min 4 s gives
		// "01:02:03:04".
		if (ts.Days < 10)
			timeSpanTime.Append("0");

		timeSpanTime.Append(ts.Days);
		timeSpanTime.Append(":");
		if (ts.Hours < 10)
			timeSpanTime.Append("0");
		timeSpanTime.Append(ts.Hours);
		timeSpanTime.Append(":");
		if (ts.Minutes < 10)
			timeSpanTime.Append("0");
		timeSpanTime.Append(ts.Minutes);
		timeSpanTime.Append(":");
		if (ts.Seconds < 10)
			timeSpanTime.Append("0");
		timeSpanTime.Append(ts.Seconds);
		// seconds holds the real remaining seconds only while less than a minute is left, so
		// "00:00:00:45" gives 45.
		if(ts.Days == 0 && ts.Hours == 0 && ts.Minutes == 0)
		{
			seconds = ts.Seconds;
		}else
		{
			seconds = 50;//特殊值
		}
		return timeSpanTime.ToString();
	}

	/// <summary> 
	/// 距离明天零点的时间（时分秒）
	/// </summary> 
	public static string GetTomorrowBeginTimeString_HMS()
	{
		TimeSpan ts = GetTomorrowBeginTime();
		return ts.Hours + "小时" + ts.Minutes + "分钟" + ts.Seconds + "秒";
	}

	/// <summary> 
	/// 距离明天零点的时间（时:分:秒）
	/// </summary> 
	public static string GetTomorrowBeginTimeString()
	{
		TimeSpan ts = GetTomorrowBeginTime();
		// Nothing is padded, so 1 h 5 min 9 s gives "1:5:9".
		return ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
	}

	/// <summary> 
	/// 距离明天零点的总秒数
	/// </summary> 
	public static double GetTomorrowBeginTimeTotalSecond()
	{
		TimeSpan ts = GetTomorrowBeginTime();
		return ts.TotalSeconds;
	}

	/// <summary> 
	/// 获取距离明天的小时
	/// </summary> 
	public static int GetTomorrowBeginTimeHour()
	{
		TimeSpan ts = GetTomorrowBeginTime();
		return ts.Hours;
	}

	/// <summary>
	/// 是否是同一天
	/// </summary>
	public static bool IsOneDay(DateTime t1, DateTime t2)
	{
		// Only the calendar fields are compared, and the Kind of each value is ignored.
		return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
	}

	public static float GetGrowTime(long growTime)
	{
		DateTime dtBegin = StampToDateTime(growTime.ToString());
		DateTime dtNow = DateTime.Now;
		// This is an absolute value, so a stamp in the future also gives a positive count.
		return ExecDateDiff(dtBegin, dtNow);
	}

	/** 
	 * <summary>计算两个日期的时间间隔。</summary>
	 * <returns>日期内间隔的秒数。</returns>
	 */
	public static float ExecDateDiff(DateTime dateBegin, DateTime dateEnd) {
		TimeSpan ts1 = new TimeSpan(dateBegin.Ticks);
		TimeSpan ts2 = new TimeSpan(dateEnd.Ticks);
		TimeSpan ts3 = ts1.Subtract(ts2).Duration();
		// Because of Duration, the order of the two arguments does not matter. The double is
		// turned into a float by formatting it and parsing the text back.
		return float.Parse(ts3.TotalSeconds.ToString());
	}

	/// <summary>
	/// 判断是否隔天（以上次登录当天东八区零点为起点）
	/// </summary>
	public static bool IsNextDay()
	{
		// This gives the UTC+8 midnight of the last login day. For example, lastLoginTime 86400
		// gives (86400+28800)%86400 = 28800, so the midnight is 57600. The check is true only when
		// the server time is at least 86400 s from it, so the next midnight itself counts.
		long lastDayZoom = lastLoginTime - (lastLoginTime + 8 * 60 * 60) % (24 * 60 * 60);
		// Mathf.Abs has no long overload, so the difference is taken as a float, which is exact
		// near 86400. Because of the absolute value, a server time a day or more before that
		// midnight also returns true.
		Debug.Log((Mathf.Abs(currentServerTime - lastDayZoom) >= (24 * 60 * 60)).ToString() + "隔天");
		return Mathf.Abs(currentServerTime - lastDayZoom) >= (24 * 60 * 60);
	}

	public static string GetSecTOHour(string totalSeconds)
	{ 
		DateTime time = StampToDateTime(totalSeconds);
		// Hour and minute are not padded, so 9:05 comes out as "9:5".
		return time.Hour + ":" + time.Minute;
	}

	public static string parseTimeSeconds(int t, out int seconds)
	{
		sbParseTime.Clear();
		int nTime = 0;
		int nHour = 0;
		int nTimeMinute = 0;
		int nTimeSecond = 0;
		// 90061 gives "1:1:1:1:", and each field is followed by a colon. The seconds rule is the
		// same as in GetTimeSpanTimeString.
		nTime = Convert.ToInt16(t / (24 * 3600));
		nHour = Convert.ToInt16((t % (24 * 3600)) / 3600);
		nTimeMinute = Convert.ToInt16(((t % (24 * 3600)) % 3600) / 60);
		nTimeSecond = Convert.ToInt16(((t % (24 * 3600)) % 3600) % 60);
		sbParseTime.Append(string.Format("{0}:", nTime));
		sbParseTime.Append(string.Format("{0}:", nHour));
		sbParseTime.Append(string.Format("{0}:", nTimeMinute));
		sbParseTime.Append(string.Format("{0}:", nTimeSecond));
		if (nTime == 0 && nHour == 0 && nTimeMinute == 0)
		{
			seconds = nTimeSecond;
		}else
		{
			seconds = 50;//特殊值
		}
		return sbParseTime.ToString();
	}

	public static string parseTimeSeconds(int t, int type)
	{
		var result = "";
		int nTime = 0;
		int nHour = 0;
		int nTimeMinute = 0;
		int nTimeSecond = 0;
		// Only the largest units present are shown. Type 0 keeps seconds in the day and hour
		// forms, while any other type drops them. Below an hour, seconds are always shown. For
		// example, 3725 with type 1 gives "1hour2minute".
		if (t >= (24 * 3600))
		{
			nTime = Convert.ToInt16(t / (24 * 3600));
			nHour = Convert.ToInt16((t % (24 * 3600)) / 3600);
			nTimeMinute = Convert.ToInt16(((t % (24 * 3600)) % 3600) / 60);
			nTimeSecond = Convert.ToInt16(((t % (24 * 3600)) % 3600) % 60);
			if (type == 0)
				result = nTime + "day" + nHour + "hour" + nTimeMinute + "minute" + nTimeSecond + "second";
			else
				result = nTime + "day" + nHour + "hour" + nTimeMinute + "minute";
		}
		else if (t >= 3600)
		{
			nHour = Convert.ToInt16(t / (3600));
			nTimeMinute = Convert.ToInt16((t % 3600) / 60);
			nTimeSecond = Convert.ToInt16((t % 3600) % 60);
			if (type == 0)
				result = nHour + "hour" + nTimeMinute + "minute" + nTimeSecond + "second";
			else
				result = nHour + "hour" + nTimeMinute + "minute";
		}
		else if (t >= 60)
		{
			nTimeMinute = Convert.ToInt16(t / 60);
			nTimeSecond = Convert.ToInt16(t % 60);
			result = nTimeMinute + "minute" + nTimeSecond + "second";
		}
		else
		{
			nTimeSecond = Convert.ToInt16(t);
			result = nTimeSecond + "second";
		}

		return result;
	}

	/// <summary>
	/// This is a static field, so it is set before any method runs, even though it is declared
	/// below them.
	/// </summary>
	private static StringBuilder sbParseTime = new StringBuilder();

	public static string parseTimeDays(string t, out int seconds)
	{
		sbParseTimeDays.Clear();
		// The day count is rounded up: "90000" is about 1.04 days and gives "2天". t must also
		// parse as an int for the other fields.
		double time = (float.Parse(t)) / (24 * 3600);
		int nHour = Convert.ToInt16((( int.Parse(t) % (24 * 3600))) / 3600);
		int nTimeMinute = Convert.ToInt16(((( int.Parse(t) % (24 * 3600)) % 3600)) / 60);
		int nTimeSecond = Convert.ToInt16(((( int.Parse(t) % (24 * 3600)) % 3600)) % 60);
		sbParseTimeDays.Append(Math.Ceiling( float.Parse(time.ToString() ) ));
		sbParseTimeDays.Append("天");
		// (int)time truncates, so seconds holds the real count only when less than a minute
		// remains.
		if ((int)time == 0 && nHour == 0 && nTimeMinute == 0)
		{
			seconds = nTimeSecond;
		}else
		{
			seconds = 50;//特殊值
		}
		return sbParseTimeDays.ToString();
	}

	private static StringBuilder sbParseTimeDays = new StringBuilder();
}
