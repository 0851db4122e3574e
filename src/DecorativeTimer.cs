/*
 * Keeps a countdown target time saved in PlayerPrefs under "decorativeTime" and turns the time
 * left into a minutes:seconds string. Start restores the saved target or creates one an hour
 * ahead. SwitchTime picks a new random target and saves it. GetTimerString replaces the target
 * once it has passed, then formats what remains, so the timer keeps restarting instead of stopping
 * at zero.
 */
using System;

using UnityEngine;

public class DecorativeTimer : MonoBehaviour
{
    // handling timer
    DateTime timeToEnd;

    ////
    // handling time
    ////

    // Hours, Minutes, Seconds
    public int maxHoursRange = 36;
    public int maxMinutesRange = 60;
    public int maxSecondsRange = 60;

    // if less getting new time
    public int minimumTimerStartMinutes = 15;

    // Use this for initialization
    void Start()
    {
        // try to Load saved time
        if (PlayerPrefs.GetString("decorativeTime").Length > 0)
        {
            // The stored text is the decimal form of DateTime.ToBinary, so FromBinary restores the
            // same instant and its kind.
            long tempLoad = Convert.ToInt64(PlayerPrefs.GetString("decorativeTime"));
            timeToEnd = DateTime.FromBinary(tempLoad);

            // if timeToEnd < now || time less than needed, then  update time
            if ((timeToEnd) < DateTime.Now)
            {
                SwitchTime();
            }
            else if ((timeToEnd - new TimeSpan(0, minimumTimerStartMinutes, 0)) < DateTime.Now)
            {
                // The target is also replaced when fewer than minimumTimerStartMinutes remain;
                // with the default 15, a target 10 minutes away is swapped for a new random one.
                SwitchTime();
            }
        }
        else
        {
            // First run: the target is one hour ahead, and it is saved at once so later starts
            // take the loaded branch.
            timeToEnd = DateTime.Now + new TimeSpan(1, 0, 0);
            PlayerPrefs.SetString("decorativeTime", timeToEnd.ToBinary().ToString());
        }
    }

    void SwitchTime()
    {
        // Unity's integer random range leaves out its maximum, so with the defaults the hours fall
        // in 1..35 and the minutes and seconds in 0..59.
        timeToEnd = DateTime.Now + new TimeSpan(UnityEngine.Random.RandomRange(1, maxHoursRange), UnityEngine.Random.RandomRange(0, maxMinutesRange), UnityEngine.Random.RandomRange(0, maxSecondsRange));

        PlayerPrefs.SetString("decorativeTime", timeToEnd.ToBinary().ToString());
    }

    public string GetTimerString()
    {
        if ((timeToEnd) < DateTime.Now)
        {
            SwitchTime();
        }

        int timerHour = (timeToEnd - DateTime.Now).Hours;
        int timerMinutes = (timeToEnd - DateTime.Now).Minutes;
        int timerSeconds = (timeToEnd - DateTime.Now).Seconds;

        // Only the minutes and seconds parts are formatted, each padded to two digits; 2 h 5 min 7
        // s gives "05:07", and the hours part is not shown.
        return ((timerMinutes < 10) ? "0" + timerMinutes : "" + timerMinutes) + ":" + ((timerSeconds < 10) ? "0" + timerSeconds : "" + timerSeconds);
    }
}
