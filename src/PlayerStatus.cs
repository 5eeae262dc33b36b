/*
 * Stores one high score and its level in PlayerPrefs as a single "level,score" string, and reads
 * back zeros when that string cannot be parsed.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// プレイヤハイスコア状態管理
/// </summary>
public class PlayerStatus
{
    public static void GetHiScore(out int score, out int level)
    {
        string str = PlayerPrefs.GetString("HiScore");
        try
        {
            // Level comes first, so "3,1200" gives level 3 and score 1200.
            var s = str.Split(',');
            level = int.Parse(s[0]);
            score = int.Parse(s[1]);
        }
        catch (Exception)
        {
            level = 0;
            score = 0;
        }
    }

    public static void SetHiScore(int score, int level)
    {
        PlayerPrefs.SetString("HiScore",level + "," + score);                
    }    

}
