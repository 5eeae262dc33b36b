/*
 * Gathers scene-wide references and tuning values on one MonoBehaviour, reached through the static
 * V, which Awake points at the most recently awoken instance. The life level is not kept in a
 * field but read and written through PlayerPrefs on each access.
 */
using System.Collections.Generic;

using UnityEngine;

public class S : MonoBehaviour
{
    public LevelManager LevelManager;
    public int FloorIndex;
    public BilldingManager BilldingManager;
    public GameObject BilldingDummy;
    public BloodManager BloodManager;
    public EnemyManager EnemyManager;
    public HUDCameraManager HUDCameraManager;
    public PlayerPositionManager PlayerPositionManager;
    public PlayerBlood PlayerBlood;
    public ArmManager ArmMamager;
    public ArmChangeManager ArmChangeManager;
    public WorldCamera WorldCamera;

    public Kushizashi Kushizashi;
    public GameObject KushizashiSoakPoint;

    public zbLocater Zombies;
    public Marker Marker;
    public Canon Canon;
    public HitBullet HitBullet;
    public SpKushizashi SpKushizashi;
    public GameObject MENU_ScoreAfterClear;
    public ScoreCount ScoreCount;
    public HudLifeMater HudLifeMater;

    public int level;
    public GameState GameState;
    public int Score;
    public int Coin;
    public PlayerState PlayerState;
    public TimerCountDown TimerCountDown;

    /// <summary>
    /// Set only in Awake, so reading it before any S has awoken gives null.
    /// </summary>
    public static S V;

    public float LifeLevel
    {
        set
        {
            // Writes are clamped to the range 0 to 100, so setting 150 stores 100 and setting -5
            // stores 0.
            var len = Mathf.Clamp(value, 0.0f, 100.0f);
            PlayerPrefs.SetFloat("LifeLevel", len);
        }

        get
        {
            // Gives 0 when nothing has been stored yet, because GetFloat returns 0 for a missing
            // key.
            return PlayerPrefs.GetFloat("LifeLevel");
        }
    }
    public List<string> Obituary = new List<string>();
    /*------------------------------------------------↓setting paramator↓-------------------------------------*/
    public float TimeForHyper = 15;
    public float TimeForFall = 10;
    public int LimitCountOfHyperZombieAtPlayersShotEmpty = 1;   // プレイヤーがShot攻撃を使い切ったときの制限数
    public float ShotEnergy = 100;
    public int ZombieLeft = 100;
    public int StageLevel = 1;
    public float PlayScreenWidth = 480;

    public static bool DoneStudioLogo = false;
    /// <summary>
    /// Shared static point 10000 units below the origin; because the field is mutable, a change to
    /// it is seen by every user.
    /// </summary>
    public static Vector3 Offstage = new Vector3(0, -10000, 0);

    public bool isEnding;
    public float PlayerStayTime = 0.0f;
    public bool isHighScore = false;

    void Awake()
    {
        V = this;
        // Time.timeScale is global and survives scene loads, so a scale of 0 left by a paused
        // scene would otherwise carry over.
        Time.timeScale = 1;
    }
}
