/*
 * Builds the ranking page through an HWOBJ window. START fetches the all-time and 24-hour lists,
 * parses them into static arrays, and points the window at the ranking page with in24hr set.
 * TITLE, CHANGE, INFO and CREATETABLE then write HTML from those arrays, picking the list by the
 * page's in24hr query value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ranking
{
	private class data
	{
		public int id;
		public int score;

		public override string ToString()
		{
			return "[" + id.ToString() + ":" + score.ToString() + "]";
		}
	}

	/// <summary>
	/// GETLIST fills these. INFO and CREATETABLE read them, so they must run after a fetch.
	/// </summary>
	static data[] LIST;
	static data[] LIST24HR;

	public static void TITLE( HWOBJ w )
	{
		string win;
		win = (w.location.search_get("in24hr") == "1") ? "RANKING IN 24HR" : "RANKING";
		w.document.write("<div class=t>");
		w.document.write(win);
		w.document.write("</div>");
	}

	public static void CHANGE( HWOBJ w )
	{
		string win;
		// Labels the other list, the one a click switches to.
		win = (w.location.search_get("in24hr") == "1") ? "RANKING" : "RANKING IN 24HR";
		w.document.write("<div class=c onclick=\" ranking.CHANGETO(window.window) \">");
		w.document.write("<span class=ct>CHANGE TO</span><br>");
		w.document.write(win);
		w.document.write("</div>");
	}

	public static void CHANGETO( HWOBJ w )
	{
		// Swaps the view: from the 24-hour list it reloads with n=0, otherwise with n=1.
		bool in24hr = (w.location.search_get("in24hr") == "1");
		if (in24hr)
			START(w, 0);
		else
			START(w, 1);
	}

	public static void INFO( HWOBJ w )
	{
		bool in24hr = (w.location.search_get("in24hr") == "1");
		var myid = PlayerPrefs.GetInt("id", -1);
		// With no stored id, nothing is written.
		if (myid == -1) return;
		int myrank = -1;
		data[] LISTWK = (in24hr) ? LIST24HR : LIST;
		for( int ii=0; ii<LISTWK.Length; ii++ ) {
			if (LISTWK[ii].id == myid) {
				// Rank is the 1-based position in the list, which keeps the server's order.
				myrank = ii+1;
				break;
			}
		}
		w.document.write( "<span>YOUR ID :" + PlayerPrefs.GetInt("id", -1).ToString("00000") + ",  ");
		if (in24hr) {
			if (myrank != -1)
				w.document.write( "BEST IN 24HR :" + LISTWK[myrank-1].score + " p </span> <br>");
			else
				w.document.write( "BEST IN 24HR IS NOT ON LIST</span> <br>");
		} else {
			// The all-time line shows the locally stored high score, not a list entry.
			w.document.write( "BEST :" + PlayerPrefs.GetInt("highscore", 0) + " p </span> <br>" );
		}
		if (myrank != -1)
			w.document.write( "<span class=r >RANK : " + myrank + "</span>" );
	}

	public static void CREATETABLE( HWOBJ w )
	{
		string in24hr = w.location.search_get("in24hr");
		data[] LISTWK = (in24hr == "1") ? LIST24HR : LIST;
		// Writes at most the first 50 rows.
		for( int ii=0; ii<((LISTWK.Length > 50) ? 50 : LISTWK.Length); ii++ ) {
			w.document.write(string.Format(
			    "<tr><td align=center>   {0}   " +
			    "<td>   {1}   " +
			    "<td align=right>   {2} p   </tr>",
			    (ii+1), LISTWK[ii].id.ToString("00000"), LISTWK[ii].score
			    ) );
			Debug.Log(string.Format(
			    "<tr><td align=center>   {0}   " +
			    "<td>   {1}   " +
			    "<td align=right>   {2} p   </tr>",
			    (ii+1), LISTWK[ii].id.ToString("00000"), LISTWK[ii].score
			    ) );
		}
	}

	public static void START(HWOBJ w, int n)
	{
		w.TOOL.ONCLICK("*", 0);
		w.StartCoroutine(GETLIST(w, n));
	}

	static IEnumerator GETLIST(HWOBJ w, int n)
	{
		string web = "http://www.game-ranking.example/zk2web/";
		WWW www1 = new WWW( web+"php/ranking/getranking24.php" );
		yield return www1;
		// The 24-hour list is fetched only after the first succeeds. If that second fetch fails,
		// the list is simply empty; if the first fails, the window goes to the offline page.
		if( string.IsNullOrEmpty(www1.error) ) {
			LIST = Parse(www1.text);
			Debug.Log(www1.text);
			{	
				WWW www2 = new WWW( web+"php/ranking/getranking24.php?in24hr" );
				yield return www2;
				if( string.IsNullOrEmpty(www2.error) ) {
					LIST24HR = Parse(www2.text);
					Debug.Log(www2.text);
				} else {
					LIST24HR = new data[0];
				}
			}
			// n becomes the in24hr value in the page query.
			w.location.href = web+ "ranking.html?in24hr=" + n;
		} else {
			w.location.href = "resources:ranking_na.html";
		}
	}

	/// <summary>
	/// Reads comma-separated tokens. Tokens outside [[# and #]] are ignored. Inside, idx starts a
	/// new entry, and the token after id or score fills it. Example:
	/// "[[#,idx,0,id,12,score,300,#]]" gives one entry with id 12 and score 300.
	/// </summary>
	static data[] Parse(string text)
	{
		var list = new List<data>();
		string[] dd = text.Split(',');
		int mode = 0;
		int nn = -1;
		data entry = null;
		for( int ii=0; ii<dd.Length; ii++ ) {
			string pp = dd[ii];
			switch(mode) {
			case 0:
				if (pp == "[[#") mode = 1;
				break;
			case 1:
				if (pp == "#]]") {
					mode = 0;
					break;
				}
				switch(pp) {
				case "idx":
					nn = int.Parse(dd[ii+1]);
					// The previous entry is stored when the next idx appears, and the last entry
					// is added after the loop.
					if (entry != null) list.Add(entry);
					entry = new data();
					break;
				case "id":
					entry.id = int.Parse(dd[ii+1]);
					break;
				case "score":
					entry.score = int.Parse(dd[ii+1]);
					break;
				}
				break;
			}
		}
		if (entry != null) list.Add(entry);
		return list.ToArray();
	}

}
