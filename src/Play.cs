/*
 * Runs one play session as a coroutine started on enable. It resets the part counters, activates
 * the world objects in WorldSetup and plays the opening move with time almost frozen. It then
 * polls the room every 0.2 seconds until the player dies, the timer runs out or the room ends.
 * Wood rooms feed zombies in through doors, roof rooms end through the falldown control, and other
 * rooms end when no zombie is alive or hit. Most state is read and written through S.V.
 */
using UnityEngine;
using System.Collections;


public class Play : MonoBehaviour {

	/// <summary>
	/// Public static counters; this class only resets them to zero at session start.
	/// </summary>
	public static int m_numHeads;
	public static int m_numBodys;
	public static int m_numArms;
	public static int m_numLegs;

	public Camera m_camera;
	public Camera m_hudCamera;
	public GUISkin m_guiSkin;

	public HudYouAreDead m_youAreDead;
	public HudTimeUp m_timeUp;
	public HudOutOfHarpoon m_outOfHarpoon;
	public HudLoading m_loading;

	#region Debug
	private AttackFalldown.FalldownControl dbg_fdc;
	private AttackEnterDoor.EnterDoorControl dbg_edc;
	#endregion

	public enum STATE
	{
		START,
		PLAYING,
		GAMEOVER,
		COMPLETED,
	}

	private STATE m_state;

	public GameObject m_SelectMenu; // for GUI Button character Select.

	private string bgmurl = "http://www.media-host.example/zk2web/wav/bgm_maoudamashii_neorock39.mp3";

	private void OnEnable()
	{
		AUDIO.PLAYBGM(bgmurl);
		StartCoroutine(Flow());
	}

	/// <summary>
	/// Drives one play session: reset counters, set up the world, then play the room until death,
	/// time up or room completion, and go on to the score scene.
	/// </summary>
	private IEnumerator Flow()
	{

		m_numLegs = m_numArms = m_numBodys = m_numHeads = 0;
		m_state = STATE.START;
		yield return new WaitForSeconds(0.5f);

		m_state = STATE.PLAYING;

		// SetTime also stops the countdown; StartCountDown restarts it after the opening move.
		S.V.TimerCountDown.SetTime(60f);

		m_numLegs = m_numArms = m_numBodys = m_numHeads = 0;



		// Both cameras stay off while the world is built. The HUD camera returns before the
		// slide-in wait, and the main camera once the room is set up.
		m_camera.enabled = false;
		m_hudCamera.enabled = false;

		yield return StartCoroutine(WorldSetup());

		S.V.Zombies.StopAttack();

		m_hudCamera.enabled = true;

		// play slidein animation...
		yield return new WaitForSeconds(3.5f);

		yield return null;
		S.V.PlayerState = PlayerState.ALIVE;

		float timeForSpeedUp = 30f;

		#region Select Challenge Level

		// The table is indexed after level is forced into 1..10, so entry 0 is never read.
		// S.V.level keeps the raw stored value. Example: level 3 gives 10, so zombie speeds are
		// randomised on every poll once fewer than 10 seconds remain.
		float[] table = new float[] { 00f, 00f, 10f, 10f, 15, 15f, 15f, 30f, 30f, 30f, 50f };
		int level = PlayerPrefs.GetInt("LEVEL", 1);
		S.V.level = level;
		if (level <= 0 || level > 10) level = 1;
		timeForSpeedUp = table[level];

		#endregion
		while (true)
		{
			#region SetUp ShowRoomSelf

			RoomSetting roomsetting = S.V.Zombies.GetRoom().m_roomSetting;
			RoomType roomtype = roomsetting.roomType;
			
			// New controls are built for each room from the RoomSetting the zombies' room carries;
			// the dbg_ fields only keep references to them.
			AttackFalldown.FalldownControl fdc = new AttackFalldown.FalldownControl();
			AttackEnterDoor.EnterDoorControl attackDoor = new AttackEnterDoor.EnterDoorControl();	
			fdc.Setup(roomsetting);
			attackDoor.SetUp(roomsetting);

			#region Debug
			dbg_fdc = fdc;
			dbg_edc = attackDoor;
			#endregion

			m_camera.enabled = true;

			// A near-zero timeScale holds the game still while the opening move plays. The wait
			// uses ca.WaitForRealTime, and time is restored only after the player's animation
			// stops playing.
			Time.timeScale = 0.000001f;
			yield return StartCoroutine(ca.WaitForRealTime(0.1f));

			S.V.PlayerPositionManager.OpeningMove();

			while (S.V.PlayerPositionManager.animation.isPlaying)
			{
				yield return null;
			}

			Time.timeScale = 1f;


			#endregion

			// The countdown runs on real time, so the near-zero timeScale used elsewhere does not
			// pause it.
			S.V.TimerCountDown.StartCountDown();

			yield return new WaitForSeconds(2f);
			S.V.Zombies.WakeUp();
			while (true)
			{
				if (S.V.PlayerState == PlayerState.DEAD)
				{
					yield return StartCoroutine(DeadFlow());
					yield break;
				}

				// Check attack groups
				foreach (ZombieAIGroupData gd in S.V.Zombies.GetRoom().m_roomSetting.GetGroupDataAll())
				{
					// restTrigger is an alive-count threshold. With restTrigger 3, once the
					// group's alive count falls to 3 or fewer, every zombie in it starts Attack_1.
					// Setting it to 0 afterwards makes each trigger fire once.
					if (gd.restTrigger != 0)
					{
						int numOfAliveZombieInGroup = S.V.Zombies.GetNumberOfAliveGroup(gd.group);
						if (numOfAliveZombieInGroup <= gd.restTrigger)
						{
							gd.restTrigger = 0;
							foreach (ZombieAIData z in gd.list)
							{
								z.control.Attack_1();
							}
						}
					}
				}

				// Wood rooms never break out of this loop by clearing; only death or the timer
				// ends them.
				if (roomtype == RoomType.WOOD)
				{
					
					// While more zombies can enter, the door control gets the current alive count.
					// Once none are left and none are alive, the room's locator runs Propagate.
					if (S.V.Zombies.CheckNewZombieAvailable())
					{
						attackDoor.Update(S.V.Zombies.GetNumberOfAlive());
					}
					else
					{
						// wait until all dullet should be vanish..
						yield return new WaitForSeconds(1f);
						if (S.V.Zombies.GetNumberOfAlive() == 0)
						{
							Debug.Log("All Zombies died.");
							yield return StartCoroutine(S.V.Zombies.GetRoom().GetZbLocator().Propagate());
							yield return new WaitForSeconds(1f);
						}
					}
					
				}
				else if (roomtype == RoomType.ROOF)
				{
					// Only this roof branch sets STATE.COMPLETED, when the falldown control
					// reports the end for the count of zombies alive or hit.
					if (fdc.CheckEnd(S.V.Zombies.GetNumberOfAliveOrHit()))
					{
						// Complete
						m_state = STATE.COMPLETED;	
						break;
					}
					fdc.Update(S.V.Zombies.GetNumberOfAlive());
				}
				else
				{
					
					if (S.V.Zombies.GetNumberOfAliveOrHit() == 0)
					{
						break;  // Move to next floor;
					}
				}
				if (S.V.TimerCountDown.GetTime() < timeForSpeedUp)
				{
					S.V.Zombies.SetRandomSpeed();
				}

				yield return new WaitForSeconds(0.2f);

				// The timer is checked after the wait, so play can go on for up to one more
				// 0.2-second poll after it reaches zero.
				if (S.V.TimerCountDown.GetTime() <= 0f)
				{
					break;
				}
			}

			// Every exit except death comes here: the player evacuates, and 7 seconds later the
			// Score scene loads.
			S.V.PlayerPositionManager.Evacuate();
			yield return new WaitForSeconds(7f);

			// ScoreBoard
			Application.LoadLevel("Score");
			// Because of this yield break, the outer loop body runs only once.
			yield break;
		}
	}

	/// <summary>
	/// LevelManager is activated first, which runs its CSV read in OnEnable, and a frame passes
	/// before the building objects wake. The bullet pool is built before the first room is set up.
	/// </summary>
	private IEnumerator WorldSetup()
	{
		// Activate !!!

		S.V.LevelManager.gameObject.SetActive(true);
		yield return null;
		S.V.BilldingDummy.SetActiveRecursively(true);
		S.V.BilldingManager.gameObject.SetActive(true);
		S.V.BloodManager.gameObject.SetActive(true);
		S.V.EnemyManager.gameObject.SetActive(true);

		S.V.HUDCameraManager.gameObject.SetActive(true);

		S.V.PlayerPositionManager.gameObject.SetActive(true);
		yield return null;

		S.V.HitBullet.CreateClones();
		yield return StartCoroutine(S.V.BilldingManager.SetFistRoom());
	}

	/// <summary>
	/// Turns off the same managers that WorldSetup activates, except the building dummy.
	/// </summary>
	private void WorldDisable()
	{
		// Dectivate

		S.V.LevelManager.gameObject.active = false;

		S.V.BilldingManager.gameObject.active = false;
		S.V.BloodManager.gameObject.active = false;
		S.V.EnemyManager.gameObject.active = false;

		S.V.HUDCameraManager.gameObject.SetActiveRecursively(false);

		S.V.PlayerPositionManager.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Fades the music out and nearly freezes time. It then waits 1.0 * timeScale scaled seconds,
	/// which at a timeScale of 0.000001 is about one real second, before the death HUD runs.
	/// </summary>
	private IEnumerator DeadFlow()
	{
		// BGM Out
		AUDIO.STOPBGM(1f);
		Time.timeScale = 0.000001f;

		yield return new WaitForSeconds(1.0f * Time.timeScale);
		yield return StartCoroutine(m_youAreDead.Kick());

	}

	/// <summary>
	/// Uses the same near-freeze and one-real-second wait as DeadFlow, then runs the time-up HUD.
	/// </summary>
	private IEnumerator TimeUp()
	{
		#region Time Up

		Time.timeScale = 0.000001f;

		yield return new WaitForSeconds(1.0f * Time.timeScale);

		yield return StartCoroutine(m_timeUp.Kick());

		#endregion
	}

	private IEnumerator HudOutOfHarpoon()
	{
		Time.timeScale = 0.000001f;

		yield return new WaitForSeconds(1.0f * Time.timeScale);

		yield return StartCoroutine(m_outOfHarpoon.Kick());
	}

	void OnGUIx()
	{
		GUI.skin = m_guiSkin;

		GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, 0, 200, 100));

		if (GUILayout.Button("Reset"))
		{
			Application.LoadLevel(0);
		}
		GUILayout.EndArea();

		GUILayout.Button("TimeScale:" + Time.timeScale);

		if (GUILayout.Button("ROLL GAN"))
		{
			S.V.ArmMamager.SetLanceRoll();
		}
	}

	float m_energyZeroSaveTime;
	/// <summary>
	/// Returns true only after the shot energy has stayed at exactly 0 for more than one second.
	/// The first call that sees zero stores the time, and any positive energy clears it.
	/// </summary>
	private bool CheckEnergy()
	{

		if (S.V.ShotEnergy > 0f)
		{
			m_energyZeroSaveTime = 0f;
			return false;
		}

		if (m_energyZeroSaveTime == 0f && S.V.ShotEnergy == 0f)
		{
			m_energyZeroSaveTime = Time.time;
			return false;
		}

		if ((Time.time - m_energyZeroSaveTime) > 1f)
		{
			return true;
		}
		return false;
	}

}
