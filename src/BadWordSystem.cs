/*
 * Finds and masks a fixed list of swear words, ignoring case and also inside longer words; Replace
 * turns each match into as many asterisks as it has letters.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class BadWordSystem
{
	static Regex badWords = new Regex("fuck|shit|bitch|bastard|asshole|cunt", RegexOptions.IgnoreCase);

	public static bool Contains(string text)
	{
		return badWords.IsMatch(text);
	}

	public static string Replace(string text)
	{
		return badWords.Replace(text, match => new string('*', match.Length));
	}
}
