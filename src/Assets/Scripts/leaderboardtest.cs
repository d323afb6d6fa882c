/*
 * Shows an online top-ten leaderboard after a game ends and submits the player's score. gameEnd
 * stores the score and sets showInput. The next OnGUI call reads the saved player name and starts
 * submitScores once, then draws the table on every later call. After the post finishes, getRank
 * and getHighScores run as HTTP coroutines. processHighScores parses the reply into the user and
 * score arrays that OnGUI reads. The range selector refetches both lists for the chosen period.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class leaderboardtest : MonoBehaviour
{
	public string GetHighScoreURL;
	public string PostHighScoreURL;
	public string GetRankURL;
	public string scores;
	public string rank;
	public string username;
	public string highScore;
	public string[] user;
	public string[] score;
	public string[] temp;
	public string[] tempy;
	public string line;
	/// <summary>
	/// Static flags persist across OnGUI calls and are shared by all instances. showScores marks
	/// that the score has already been submitted.
	/// </summary>
	public static bool showScores;
	public Rect highScorePosition;
	public GUIStyle gStyle;
	public GUIStyle gStyle1;
	public static bool showInput;
	private int selectedRange;
	/// <summary>
	/// sr is the applied range index and srn the grid's current selection. Both start at 1,
	/// matching the initial week range.
	/// </summary>
	private int sr;
	private int srn;
	private string range;
	private string rangeLabel;
	private string[] rangeTexts;
	public GUISkin mySkin;
	
	public static bool showRank;
	
	public leaderboardtest()
	{
		GetHighScoreURL = "http://www.scorehost.example/leaderboard/postscores.php?function=getScores&numScores=10";
		PostHighScoreURL = "http://www.scorehost.example/php_test/test.php?function=setScore&";
		GetRankURL = "http://www.scorehost.example/leaderboard/postscores.php?function=getRank&highscore=";
		username = "username";
		selectedRange = 1;
		sr = 1;
		srn = 1;
		range = "week";
		rangeLabel = "This Week's ";
		rangeTexts = new string[] {"Today", "This Week", "All Time"};
	}
	
	public virtual void Start()
	{
		user = new string[10];
		score = new string[10];
		showInput = false;
		highScorePosition = new Rect(Screen.width / 2 - 250, 0, 500, 330);
	}
	
	/// <summary>
	/// Maps 0 to day, 1 to week and any other value to all, then refetches the table and the rank
	/// for that range.
	/// </summary>
	public virtual void setRange(int sr)
	{
		if (sr == 0)
		{
			rangeLabel = "Today's ";
			range = "day";
		}
		else if (sr == 1)
		{
			rangeLabel = "This Week's ";
			range = "week";
		}
		else
		{
			range = "all";
			rangeLabel = "All Time ";
		}
		StartCoroutine(getHighScores());
		StartCoroutine(getRank());
	}
	
	public virtual IEnumerator getHighScores()
	{
		// Appends the current range to a fixed top-ten query. Parsing runs only after the request
		// completes.
		WWW hs_get = new WWW("http://www.scorehost.example/leaderboard/postscores.php?function=getScores&numScores=10" + "&range=" + range);
		yield return hs_get;
		scores = hs_get.data;
		Debug.Log("scores = " + scores);
		processHighScores();
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		if (showInput)
		{
			if (!showScores)
			{
				// Runs once per showInput cycle, because showScores is set right after.
				username = PlayerPrefs.GetString("Player Name");
				HighScores();
				showScores = true;
				showRank = true;
			}
			else if (showScores)
			{
				GUI.BeginGroup(highScorePosition);
				// Sets the shared GUI state to store on every call while the table is shown. That
				// hides the crosshair in playerweapons and the text in lockcursor.
				guicontroller.state = GUIStates.store;
				if (showRank)
				{
					GUI.Box(new Rect(140, 145, 220, 185), rangeLabel + "High Scores");
				}
				else
				{
					GUI.Box(new Rect(140, 145, 220, 160), rangeLabel + "High Scores");
				}
				GUI.Label(new Rect(150, 160, 300, 100), "Rank\t\tUsername\t\t\t\tScore");
				GUI.Label(new Rect(150, 170, 300, 100), "1   \t\t" + user[0]);
				GUI.Label(new Rect(150, 170, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[0]);
				GUI.Label(new Rect(150, 180, 300, 100), "2   \t\t" + user[1]);
				GUI.Label(new Rect(150, 180, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[1]);
				GUI.Label(new Rect(150, 190, 300, 100), "3   \t\t" + user[2]);
				GUI.Label(new Rect(150, 190, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[2]);
				GUI.Label(new Rect(150, 200, 300, 100), "4   \t\t" + user[3]);
				GUI.Label(new Rect(150, 200, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[3]);
				GUI.Label(new Rect(150, 210, 300, 100), "5   \t\t" + user[4]);
				GUI.Label(new Rect(150, 210, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[4]);
				GUI.Label(new Rect(150, 220, 300, 100), "6   \t\t" + user[5]);
				GUI.Label(new Rect(150, 220, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[5]);
				GUI.Label(new Rect(150, 230, 300, 100), "7   \t\t" + user[6]);
				GUI.Label(new Rect(150, 230, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[6]);
				GUI.Label(new Rect(150, 240, 300, 100), "8   \t\t" + user[7]);
				GUI.Label(new Rect(150, 240, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[7]);
				GUI.Label(new Rect(150, 250, 300, 100), "9   \t\t" + user[8]);
				GUI.Label(new Rect(150, 250, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[8]);
				GUI.Label(new Rect(150, 260, 300, 100), "10   \t\t" + user[9]);
				GUI.Label(new Rect(150, 260, 300, 100), "    \t\t        \t\t\t\t\t\t\t" + score[9]);
				// SelectionGrid returns the clicked index. Only a change from sr triggers
				// setRange, so the fetch does not repeat every frame.
				srn = GUI.SelectionGrid(new Rect(145, 280, 210, 20), srn, rangeTexts, 3);
				if (sr != srn)
				{
					sr = srn;
					setRange(sr);
				}
				if (showRank)
				{
					GUI.Label(new Rect(190, 305, 300, 20), "You are ranked # " + rank);
				}
				GUI.EndGroup();
			}
		}
	}
	
	public virtual void HighScores()
	{
		StartCoroutine(submitScores());
	}
	
	public virtual IEnumerator submitScores()
	{
		string post_url;
		// Username and score are URL-escaped, and a null value is sent as empty.
		post_url = PostHighScoreURL + "username=" + WWW.EscapeURL(username ?? string.Empty) + "&highscore=" + WWW.EscapeURL(highScore ?? string.Empty);
		WWW hs_post;
		hs_post = new WWW(post_url);
		yield return hs_post;
		// Started only after the post completes, so both reads follow the write; the two then run
		// concurrently.
		StartCoroutine(getRank());
		StartCoroutine(getHighScores());
	}
	
	public virtual void processHighScores()
	{
		// The reply holds '|'-separated entries, each split on '&'. Field 1 is the name, field 2
		// the score, and field 0 is not read, so each entry needs at least three fields. Example:
		// 'x&ann&120|y&bob&95' gives user {ann, bob} and score {120, 95}, with the remaining slots
		// null.
		temp = scores.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
		// Fresh arrays clear results from a previous range; at most ten entries are kept.
		user = new string[10];
		score = new string[10];
		for (int i = 0; i < temp.Length && i < 10; i++)
		{
			Debug.Log(temp[i]);
			tempy = temp[i].Split(new char[] {'&'});
			user[i] = tempy[1];
			score[i] = tempy[2];
		}
	}
	
	public virtual void gameEnd(string s)
	{
		highScore = s;
		showInput = true;
	}
	
	public virtual IEnumerator getRank()
	{
		string rank_get;
		// Sends the submitted score and the current range; the reply text is shown as the rank as
		// is.
		rank_get = GetRankURL + WWW.EscapeURL(highScore ?? string.Empty) + "&range=" + range;
		WWW hs_get;
		hs_get = new WWW(rank_get);
		yield return hs_get;
		rank = hs_get.data;
	}
}
