/*
 * Gives lives and mana back over real time at the GameRules rates, up to their maximums, and
 * times the daily bonus. Each count is kept in PlayerPrefs as the moment it was zero, so the count
 * is the number of whole restore periods since then; the daily bonus keeps the moment it opens.
 * Times are saved as DateTime binaries, as DecorativeTimer saves its own.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour {

	public static TimeManager Instance;

	private const string LIVES_TIME_KEY = "livesZeroTime";
	private const string MANA_TIME_KEY = "manaZeroTime";
	private const string DAILY_BONUS_TIME_KEY = "dailyBonusTime";

	void Awake()
	{
		Instance = this;
	}

	#region Lives

	public int GetCurrentLives()
	{
		return GetCount(LIVES_TIME_KEY, GameRules.livesPerHour, GameRules.maxLives);
	}

	public void SetLivesTimeSpan(int lives)
	{
		SetCount(LIVES_TIME_KEY, GameRules.livesPerHour, GameRules.maxLives, lives);
	}

	public TimeSpan getTimeToFullLivesRestore()
	{
		return GetTimeToFull(LIVES_TIME_KEY, GameRules.livesPerHour, GameRules.maxLives);
	}

	public TimeSpan getTimeToNearestLivesRestore()
	{
		return GetTimeToNext(LIVES_TIME_KEY, GameRules.livesPerHour, GameRules.maxLives);
	}

	#endregion

	#region Mana

	public int getCurrentMana()
	{
		return GetCount(MANA_TIME_KEY, GameRules.manaPerHour, GameRules.maxMana);
	}

	public void SetManaTimeSpan(int mana)
	{
		SetCount(MANA_TIME_KEY, GameRules.manaPerHour, GameRules.maxMana, mana);
	}

	#endregion

	#region Daily bonus

	/// <summary>
	/// Zero once the bonus can be taken. On the first run the bonus opens after the GameRules
	/// delay.
	/// </summary>
	public TimeSpan GetTimeToDailyBonus()
	{
		DateTime now = DateTime.Now;
		if (PlayerPrefs.GetString(DAILY_BONUS_TIME_KEY).Length == 0)
		{
			SaveTime(DAILY_BONUS_TIME_KEY, now + new TimeSpan(GameRules.dailyBonusHoursDelay, GameRules.dailyBonusMinutesDelay, 0));
		}
		TimeSpan timeLeft = LoadTime(DAILY_BONUS_TIME_KEY, now) - now;
		return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
	}

	/// <summary>
	/// After a bonus is taken the next one opens a day later.
	/// </summary>
	public void ResetTimeToNextDailyBonus()
	{
		SaveTime(DAILY_BONUS_TIME_KEY, DateTime.Now + TimeSpan.FromDays(1));
	}

	#endregion

	#region Restore periods

	private static TimeSpan GetRestorePeriod(float perHour)
	{
		return TimeSpan.FromHours(1.0 / perHour);
	}

	/// <summary>
	/// With nothing saved the count is full.
	/// </summary>
	private static DateTime GetZeroTime(string key, float perHour, float max, DateTime now)
	{
		return LoadTime(key, now - new TimeSpan(GetRestorePeriod(perHour).Ticks * (long)max));
	}

	private static int GetCount(string key, float perHour, float max, DateTime now)
	{
		long periods = (now - GetZeroTime(key, perHour, max, now)).Ticks / GetRestorePeriod(perHour).Ticks;
		return (int)Math.Max(0, Math.Min(periods, (long)max));
	}

	private static int GetCount(string key, float perHour, float max)
	{
		return GetCount(key, perHour, max, DateTime.Now);
	}

	/// <summary>
	/// The count is kept between 0 and max. Below max the time already run toward the next unit
	/// is kept; from a full count the restoring starts now. For example, with 5 lives at most and
	/// 12 minutes a life, going from 5 to 4 gives the fifth life back in 12 minutes.
	/// </summary>
	private static void SetCount(string key, float perHour, float max, int count)
	{
		DateTime now = DateTime.Now;
		TimeSpan period = GetRestorePeriod(perHour);
		count = Mathf.Clamp(count, 0, (int)max);
		int currentCount = GetCount(key, perHour, max, now);
		DateTime zeroTime;
		if (currentCount >= (int)max)
		{
			zeroTime = now - new TimeSpan(period.Ticks * count);
		}
		else
		{
			zeroTime = GetZeroTime(key, perHour, max, now) + new TimeSpan(period.Ticks * (currentCount - count));
		}
		SaveTime(key, zeroTime);
	}

	private static TimeSpan GetTimeToFull(string key, float perHour, float max)
	{
		DateTime now = DateTime.Now;
		TimeSpan timeLeft = GetZeroTime(key, perHour, max, now) + new TimeSpan(GetRestorePeriod(perHour).Ticks * (long)max) - now;
		return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
	}

	private static TimeSpan GetTimeToNext(string key, float perHour, float max)
	{
		DateTime now = DateTime.Now;
		if (GetCount(key, perHour, max, now) >= (int)max)
		{
			return TimeSpan.Zero;
		}
		long periodTicks = GetRestorePeriod(perHour).Ticks;
		long passedTicks = (now - GetZeroTime(key, perHour, max, now)).Ticks % periodTicks;
		return new TimeSpan(periodTicks - passedTicks);
	}

	#endregion

	#region Stored times

	private static DateTime LoadTime(string key, DateTime absentTime)
	{
		string savedTime = PlayerPrefs.GetString(key);
		if (savedTime.Length == 0)
		{
			return absentTime;
		}
		return DateTime.FromBinary(Convert.ToInt64(savedTime));
	}

	private static void SaveTime(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}

	#endregion
}
