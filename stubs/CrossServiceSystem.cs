// Stand-in for the platform's achievements service: it keeps what was unlocked or incremented.
using System.Collections.Generic;

public static class CrossServiceSystem
{
	public static List<string> unlocked = new();
	public static int rounds;
	public static void OnIncrementAchievementsRounds() => rounds++;
	public static void OnUnlockAchievementsCompanion() => unlocked.Add("Companion");
	public static void OnUnlockAchievementsBadWord() => unlocked.Add("BadWord");
}
