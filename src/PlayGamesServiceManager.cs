/*
 * Unlocks achievements through Unity's Social API when certain levels are reported. Start fills a
 * static table from level ids to achievement id strings, and the static ReportScore looks a level
 * up in it and reports full progress for the matching achievement. On a successful report it opens
 * the Google Play Games achievements screen. ReportScore only finds entries once some instance's
 * Start has run.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class PlayGamesServiceManager : MonoBehaviour
{
		private static System.Action<bool> pp;

		/// <summary>
		/// Shared by all instances and read by the static ReportScore; it starts empty, so calls
		/// made before Start do nothing.
		/// </summary>
		private static Dictionary<int, string> achievements = new Dictionary<int, string>();

		void Start ()
		{
				// Start builds a new table instead of adding to the old one, so running Start
				// again does not throw on the duplicate keys below.
				achievements = new Dictionary<int, string> ();
				achievements.Add (5, "ACHIEVEMENT_ID_01");
				achievements.Add (10, "ACHIEVEMENT_ID_02");
				achievements.Add (15, "ACHIEVEMENT_ID_03");
				achievements.Add (20, "ACHIEVEMENT_ID_04");
				achievements.Add (22, "ACHIEVEMENT_ID_05");
				achievements.Add (28, "ACHIEVEMENT_ID_06");
				achievements.Add (34, "ACHIEVEMENT_ID_07");
				achievements.Add (40, "ACHIEVEMENT_ID_08");
				achievements.Add (42, "ACHIEVEMENT_ID_09");
				achievements.Add (48, "ACHIEVEMENT_ID_10");
				achievements.Add (54, "ACHIEVEMENT_ID_11");
				achievements.Add (60, "ACHIEVEMENT_ID_12");
				achievements.Add (62, "ACHIEVEMENT_ID_13");
				achievements.Add (68, "ACHIEVEMENT_ID_14");
				achievements.Add (74, "ACHIEVEMENT_ID_15");
				achievements.Add (80, "ACHIEVEMENT_ID_16");
				achievements.Add (82, "ACHIEVEMENT_ID_17");
				achievements.Add (96, "ACHIEVEMENT_ID_18");
				achievements.Add (90, "ACHIEVEMENT_ID_19");
				achievements.Add (94, "ACHIEVEMENT_ID_20");
				achievements.Add (100, "ACHIEVEMENT_ID_21");
		}

		public static void ReportScore (int levelId)
		{
				// Levels without an entry, such as 6, are ignored, and so is every call while the
				// local user is not signed in.
				if (achievements.ContainsKey (levelId) && Social.localUser.authenticated) {
						// A progress of 100 marks the achievement as fully complete.
						Social.ReportProgress (achievements [levelId], 100, (bool success) => {
								// On failure nothing is shown; the cast below needs
								// PlayGamesPlatform to be the active social platform.
								if (success) {
										((PlayGamesPlatform)Social.Active).ShowAchievementsUI ();
								}
						});
				}
		}
}
