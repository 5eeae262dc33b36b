/*
 * Drives one ragdoll zombie: it walks toward the player, reacts to shots with physics pushes, and
 * ends either by exploding at the player or by being drawn to the soak point. OnEnable caches body
 * parts and rigidbodies and restores a starting pose. WakeUp or ForceWakeUp sets ALIVE and starts
 * the CheckExplode watcher and the Attack_1 walk. Hit picks a stagger or a fatal flow, and the
 * fatal flow leads to SOAKUPBODYSTART or DEAD, after which SoakUp or Vanish may run. These
 * coroutines coordinate only through m_state.
 */
using UnityEngine;
using System.Collections;

public class zbController : MonoBehaviour {
    public int m_guiRow;
    private Rigidbody[] m_list;
    private GameObject m_shadow;
    private GameObject m_hip;
    private GameObject m_head;

    private ZombieState m_state;

    public ZombieAIData m_zbAIData;

    private ZombieParts m_hitParts;
    private GameObject m_wallBlood;

    /// <summary>
    /// Set only when the walk reached the player, which makes the explosion cost player life.
    /// </summary>
    private bool m_isExplosionFronPlayer;
    

    /// <summary>
    /// Force scale applied to the hit rigidbody on each fixed step of both push flows.
    /// </summary>
    public float m_forward_power = 10.0f;
    public float m_forward_time = 0.5f;
    public float m_forward_timeNoDamage = 0.5f;
    /// <summary>
    /// Force scale pulling the hit rigidbody toward the soak point in SoakUp_Flow.
    /// </summary>
    public float m_kz_power = 10000.0f;
    public float m_move1Speed = 1.0f; // プレイヤーが見えている場合のスピード
    public float m_move2Speed = 0.5f; // プレイヤーが見えていない場合のスピード

    private zbCostume m_costume;

    /// <summary>
    /// When set, the next enable plays the stand-up entrance even if the group attribute is not
    /// STANDUP, then clears itself.
    /// </summary>
    public bool m_ForceStandUp;

    /// <summary>
    /// 被弾カウント
    /// </summary>
    private int m_numHitInBody;

    /// <summary>
    /// 何発目までは被弾回避可能か
    /// </summary>
    public int m_numHitInBodyForTorarable;

    /// <summary>
    /// 手足に対して無敵
    /// </summary>
    public bool m_IgnoranceOfHittingLimb;

    /// <summary>
    /// 起き上がっても攻撃しない
    /// </summary>
    public bool m_isDoNotAttackOnWakeUp;

    /// <summary>
    /// Last raycast hit; Bullet_Flow places the bullet mark at its point and on its collider.
    /// </summary>
    RaycastHit m_RacastHit;

    /// <summary>
    /// Rigidbody of the part last hit, matched by name in m_list; the push, soak and vanish flows
    /// move it.
    /// </summary>
    Rigidbody m_hitRigid;

    /// <summary>
    /// Barrel direction at the moment of the hit, used as the push direction.
    /// </summary>
    Vector3 m_forceDirection;

    /// <summary>
    /// Clip playing before a hit, so that a stagger can resume it at its saved time.
    /// </summary>
    private string m_curAnimation = string.Empty;
    public float m_walk_speed = 10.0f;
    /// <summary>
    /// Rate per second at which the soak shrink reduces scale; 1.0 takes about one second.
    /// </summary>
    public float m_soakUp2_speed = 1.0f;

    bool m_hit;

    public GameObject GetHip()
    {
        return m_hip;
    }

    public GameObject GetHead()
    {
        return m_head;
    }

    public ZombieState GetState()
    {
        return m_state;
    }

    public ZombieParts GetHitParts()
    {
        return m_hitParts;
    }

    public void MarkWallBlood(GameObject o)
    {
        m_wallBlood = o;
    }

    public bool IsMarkedWallBlood()
    {
        // True from the time a wall splatter is assigned until the next enable clears it.
        return (m_wallBlood != null);
    }

    /// <summary>
    /// Order matters: "Head" is tested first, and anything unmatched counts as UPBODY. For example,
    /// "LeftArm" gives LEFTARM and "Spine" gives UPBODY.
    /// </summary>
    private void CheckHitParts(string name)
    {
        if (name.Contains("Head")) {
            m_hitParts = ZombieParts.HEAD;
        } else if ((name.Contains("Left")) && (name.Contains("Arm"))) {
            m_hitParts = ZombieParts.LEFTARM;
        } else if ((name.Contains("Right")) && (name.Contains("Arm"))) {
            m_hitParts = ZombieParts.RIGHTARM;
        } else if ((name.Contains("Left")) && (name.Contains("Leg"))) {
            m_hitParts = ZombieParts.LEFTLEG;
        } else if ((name.Contains("Right")) && (name.Contains("Leg"))) {
            m_hitParts = ZombieParts.RIGHTLEG;
        } else if (name.Contains("Hip")) {
            m_hitParts = ZombieParts.HIP;
        } else {
            m_hitParts = ZombieParts.UPBODY;
        }

    }

	// Use this for initialization
	void OnEnable () {
        if (m_costume == null) {
            m_costume = GetComponent<zbCostume>();
        }

        if (m_hip == null) {
            m_hip = ca.Find(gameObject, "Hips");
        }

        if (m_head == null) {
            m_head = ca.Find(gameObject, "Head");
        }

		// The first enable only collects the rigidbodies and returns, so state, counters and
		// position are left as they were. Later enables freeze the ragdoll and choose an entrance
		// animation.
		if (m_list==null || 
			m_list.Length==0) 
		{
			m_list = GetComponentsInChildren<Rigidbody>();
			return;
		} 
        else 
		{
			foreach (Rigidbody rb in m_list) 
			{
				rb.isKinematic = true;
				rb.Sleep();
			}
            
            // Stand-up entrance: the clip is sampled at its start and stopped to pose the body. It
            // is then replayed after a random 0–1.5 s delay at a random speed from 1 to 5, so each
            // zombie rises on its own timing.
            if (m_ForceStandUp || 
                (m_zbAIData.GetGroupData().attrib == GROUP_ATRIBUTE.STANDUP)) 
            {
                m_ForceStandUp = false;
                m_curAnimation = "standup_walk";
                animation.Play("standup_walk");
                animation.Sample();
                animation.Stop();
                animation["standup_walk"].speed = Random.Range(1, 5.0f);
                ca.TimerAction(Random.Range(0.0f, 1.5f), () => {
                    animation.Play("standup_walk");
                    SE.V.PlaySTANDUP();
                }, this);
            } else {
                m_curAnimation = "walking1InPlace";
                animation.Play("walking1InPlace");
            }
		}

        // Per-life values; resetting the hit counter lets the tolerated body hits apply again.
        m_state = ZombieState.NONE;
        m_hitParts = ZombieParts.NONE;
        m_numHitInBody = 0;
        m_wallBlood = null;
        m_isExplosionFronPlayer = false;

        // Each reuse starts from the position stored in the AI data.
        transform.position = m_zbAIData.position;
	}

    // ゾンビを動き出させる
    public void WakeUp()
    {
        // ALIVE must be set first, because Attack_1 returns at once in any other state. With
        // m_isDoNotAttackOnWakeUp set, the zombie stays alive without walking.
        m_state = ZombieState.ALIVE;
        StartCoroutine(CheckExplode());
        if (! m_isDoNotAttackOnWakeUp) {
            ca.TimerAction(0.0f, () =>
            {
                Attack_1();
            }, this);
        }
    }

    public void FalldownAndWakeUp(float y)
    {
        StartCoroutine(FalldownAndWakeupFlow(y));
    }

    /// <summary>
    /// Lets the ragdoll fall under physics for one second, then snaps the root to height y,
    /// refreezes the bodies and wakes the zombie.
    /// </summary>
    IEnumerator FalldownAndWakeupFlow(float y)
    {
        animation.Stop();
        SetKinematic(false);
        yield return new WaitForSeconds(1.0f);
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
        SetKinematic(true);
        WakeUp();
        animation.Play();
    }

    public void EnterDoor(Vector3 dir)
    {
        WakeUp();
        animation.Play();
        StartCoroutine(EnterDoorFlow(dir));            
    }

    /// <summary>
    /// Slides along dir at speed s until l reaches 2, which takes about one second. Since dir's
    /// length multiplies each step, the distance covered is 2 times that length.
    /// </summary>
    IEnumerator EnterDoorFlow(Vector3 dir)
    {               
        float s = 2.0f;   // speed
        float l = 0.0f;  // ロングレンジ
        while (l < 2.0f) {
            yield return null;
            float d = s * Time.deltaTime;
            l += d;
            transform.position += d * dir;
        }
    }


    // 撃たれたときの処理
    public void Hit(RaycastHit hit)
    {
		// Shots only count while ALIVE, so a falling, soaking or exploding zombie ignores further
		// hits.
		if (m_state != ZombieState.ALIVE) {
			return;
		}

		m_RacastHit = hit;
		
		// Forward vector of the barrel's rotation, which is the direction the push flows use.
		Quaternion r = Quaternion.Euler(S.V.Canon.transform.eulerAngles);
		m_forceDirection = r * Vector3.forward;
		
        
        CheckHitParts(hit.rigidbody.name);
        bool isHead = (m_hitParts == ZombieParts.HEAD);
        bool isLimbHit = (m_hitParts == ZombieParts.LEFTARM |
                          m_hitParts == ZombieParts.RIGHTARM |
                          m_hitParts == ZombieParts.LEFTLEG |
                          m_hitParts == ZombieParts.RIGHTLEG);

        // A body hit is anything that is neither head nor limb, so both HIP and UPBODY count.
        bool isBodyHit = (!isHead && !isLimbHit);

        // ステータス
        if (m_hitParts == ZombieParts.HEAD) {
            Play.m_numHeads++;
        }
        if (m_hitParts == ZombieParts.UPBODY ||
            m_hitParts == ZombieParts.HIP) {
            Play.m_numBodys++;
        }
        if (m_hitParts == ZombieParts.LEFTARM ||
            m_hitParts == ZombieParts.RIGHTARM) {
            Play.m_numArms++;
        }
        if (m_hitParts == ZombieParts.LEFTLEG ||
             m_hitParts == ZombieParts.RIGHTLEG) {
            Play.m_numLegs++;
        }

        //	child
        for (int i=0; i<m_list.Length; ++i) {
            if (m_list[i].name == hit.rigidbody.name)
            {
                m_hitRigid = m_list[i];
                break;
            }           
        }

        // 体のどこかあたった場合のカウント        
        if (isBodyHit) {
            m_numHitInBody++;
        }

        // The first m_numHitInBodyForTorarable body hits only stagger; the count resets only when
        // the zombie is enabled again, so later hits kill.
        if ((m_IgnoranceOfHittingLimb && isLimbHit) ||                                             // 手足無敵
            (isBodyHit && m_numHitInBodyForTorarable > 0 && m_numHitInBody <= m_numHitInBodyForTorarable)) {     // 体回避数
            // With a tolerance of 2, the first two body hits stagger and the third runs Hit_Flow.
            // A tolerance of 0 makes every body hit fatal, and head hits always take the fatal
            // path.
            StartCoroutine(Hit_NoDamageFlow());
            StartCoroutine(Bullet_Flow());
        } else {
            StartCoroutine(Hit_Flow());
            StartCoroutine(Bullet_Flow());
            // The obituary name gets costume suffixes; a black full-moon zombie named Z is
            // recorded as "Z_BLACK_FULLMOON".
            string name = gameObject.name;
            if (m_costume.IsBlack()) {
                name += "_BLACK";
            }
            if (m_costume.IsFullMoon()) {
                name += "_FULLMOON";
            }

            S.V.Obituary.Add(name);            
        }
    }
        
	IEnumerator Hit_Flow()
	{
        SE.V.PlayCRY();
        m_hit = true;
        animation.Stop();

		// Leaving ALIVE ends both walk loops in Attack_1_Flow and blocks further hits.
		m_state = ZombieState.HIT;

		// The ragdoll is freed without gravity so that the push alone carries the body forward.
		foreach (Rigidbody r in m_list)  {
			r.WakeUp();
			r.isKinematic = false;
			r.useGravity = false;
		}

        float elapsed = 0.0f;
		Rigidbody tgt = m_hitRigid;

		// Pushes on every fixed step for m_forward_time seconds; gravity then returns for half a
		// second before the outcome is chosen.
		while (elapsed < m_forward_time) {
			tgt.AddForce(m_forceDirection * m_forward_power * Time.fixedDeltaTime);
			yield return new WaitForFixedUpdate();
			elapsed += Time.fixedDeltaTime;
		}

		// ここではまだ当たり判定を残す
		foreach (Rigidbody r in m_list)  {
			r.useGravity = true;
		}
		
		yield return new WaitForSeconds(0.5f);

        ArmManager.ARM arm = S.V.ArmMamager.GetArm();
        if (arm == ArmManager.ARM.NOARM || 
            arm == ArmManager.ARM.LANCEROLL) { // 刺されるビジュアルが始まる

            // SOAKUPBODYSTART makes CheckExplode shrink the zombie away, while DEAD waits for
            // SoakUp or Vanish.
            m_state = ZombieState.SOAKUPBODYSTART;

        } else { // 刺さないので終了
            m_state = ZombieState.DEAD;
        }
        
        // Every fatal hit earns one coin and reports HEAD_DEAD, whichever part was hit.
        S.V.Coin++;

        S.V.ScoreCount.Report(ScoreCount.REPORT.HEAD_DEAD);
    }

    IEnumerator Hit_NoDamageFlow()
    {
        // The clip time is saved so the walk resumes where it stopped once the stagger ends.
        float saveTime = animation[m_curAnimation].time;
        animation.Stop();
        foreach (Rigidbody r in m_list) {
            r.WakeUp();
            r.isKinematic = false;
            r.useGravity = false;
        }
                
        float elapsed = 0.0f;
        Rigidbody tgt = m_hitRigid;

        while (elapsed < m_forward_timeNoDamage) {
            tgt.AddForce(m_forceDirection * m_forward_power * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
            elapsed += Time.fixedDeltaTime;
        }

        // ここではまだ当たり判定を残す
        foreach (Rigidbody r in m_list) {
            r.WakeUp();
            r.isKinematic = true;
            r.useGravity = true;
        }

        // Moves the root under the pushed part's X and Z, so the restarted clip begins where the
        // body was knocked to.
        transform.position = new Vector3(tgt.transform.position.x, transform.position.y, tgt.transform.position.z);

        animation[m_curAnimation].time = saveTime;
        animation.Play(m_curAnimation);
    }

	IEnumerator Bullet_Flow ()
	{
		// Puts a bullet mark at the hit point, aligned with the barrel and parented to the hit
		// collider so it moves with that part.
		GameObject bullet = S.V.HitBullet.GetBullet ();
		bullet.SetActiveRecursively (true);
		bullet.transform.position = m_RacastHit.point;
		bullet.transform.eulerAngles = S.V.Canon.transform.eulerAngles;
		bullet.transform.parent = m_RacastHit.collider.transform;
		yield return null;
	}

    public void SoakUp()
    {
        // Only a DEAD zombie can be soaked.
        if (m_state != ZombieState.DEAD) {
            return;
        }
        StartCoroutine(SoakUp_Flow());
    }

    IEnumerator SoakUp_Flow()
    {
        Rigidbody tgt = m_hitRigid;
        float elapsed = 0.0f;

        foreach (Rigidbody r in m_list) {
            r.useGravity = false;
        }
        
        // Pulls the hit part toward the soak point for up to 0.5 s and stops early once it is past
        // the point in Z. The part is then snapped onto the point and the whole zombie is parented
        // to it.
        while (elapsed < 0.5f) {
            
            if (tgt.position.z < S.V.KushizashiSoakPoint.transform.position.z) {
                break;
            }
            
			Vector3 vTK = S.V.KushizashiSoakPoint.transform.position - tgt.transform.position;
			vTK.Normalize();

			tgt.AddForce(vTK * m_kz_power * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
            elapsed += Time.fixedDeltaTime;
        }

		foreach (Rigidbody r in m_list) {
			r.isKinematic = true;
		}
			        
		tgt.position = S.V.KushizashiSoakPoint.transform.position;
		transform.parent = S.V.KushizashiSoakPoint.transform;
		// This EXPLOADED state is the same final state the explosion and shrink endings set.
		m_state = ZombieState.EXPLOADED;        
    }


	// 消しゴム
	public void Vanish()
	{
        if (m_state != ZombieState.DEAD) {
            return;
        }
		Debug.LogError ("TEST");
		StartCoroutine (Vanish_Flow ());
	}

	/// <summary>
	/// Pins the hit part to the soak point every frame, with no exit, for as long as the coroutine
	/// runs.
	/// </summary>
	IEnumerator Vanish_Flow()
	{
		Rigidbody tgt = m_hitRigid;
		foreach (Rigidbody r in m_list) {
			r.isKinematic = false;
			r.useGravity = false;
		}
			        
		while (true) {
			tgt.position = S.V.KushizashiSoakPoint.transform.position;
			yield return null;
		}
	}

    public void Attack_1()
    {
        if (m_state != ZombieState.ALIVE) {
            return;
        }

        // The walk clip speed follows the AI data attack speed, and so do both move speeds in
        // Attack_1_Flow.
        animation["walking1InPlace"].speed = m_zbAIData.attackspeed;
        animation.CrossFade("walking1InPlace", 0.5f);
        StartCoroutine(Attack_1_Flow());
    }

    IEnumerator Attack_1_Flow()
    {
        // The focus point is read on every call, so a moving focus is followed.
        System.Func<Vector3> targetPos = () => {
            return S.V.PlayerPositionManager.m_zombieFocusPoint.transform.position;
        };

        // First leg: walks toward the focus point at m_move1Speed scaled by attack speed until it
        // is past that Z. For example, 1.0 × 1.5 gives 1.5 units per second.
        while (m_state == ZombieState.ALIVE &&
            transform.position.z > targetPos().z) {
            MoveTo(targetPos(), m_move1Speed * m_zbAIData.attackspeed);
            if (m_state != ZombieState.ALIVE) {
                break;
            }
            yield return null;
        }

        // Second-leg target, fixed once at 2 units in front of the world camera and approached at
        // the slower m_move2Speed.
        Vector3 target2 = S.V.WorldCamera.transform.position + 2.0f * Vector3.forward;
        while (m_state == ZombieState.ALIVE && 
			transform.position.z > target2.z) {
            MoveTo(target2, m_move2Speed * m_zbAIData.attackspeed);
            if (m_state != ZombieState.ALIVE) {
                break;
            }
            yield return null;
        }

        // プレイヤーめがけて爆発
        if (m_state == ZombieState.ALIVE) {
            // コルーチンによる多重処理を防ぐための処置
            // これがないとステートが爆発済みから爆発予定状態に変わってしまう
            // Attakc_1の処理場
            m_state = ZombieState.EXPLODESTART;
            m_isExplosionFronPlayer = true;
        }
	}

    /// <summary>
    /// Moves flat in XZ at a constant speed whatever the distance; a zero direction normalizes to
    /// zero and leaves the position unchanged.
    /// </summary>
    private void MoveTo(Vector3 target, float speed)
    {
        Vector3 v = target - transform.position;
        v = new Vector3(v.x, 0, v.z);
        v.Normalize();
        transform.position += v * speed * Time.deltaTime;
    }

    /// <summary>
    /// Polls once per frame, handles whichever of EXPLODESTART or SOAKUPBODYSTART appears first,
    /// and then exits.
    /// </summary>
    IEnumerator CheckExplode()
    {       
        while (true) {
            yield return null;

            if (m_state == ZombieState.EXPLODESTART) {

                animation["explosion"].speed = 2.0f;
                animation.Play("explosion");

                // アニメ終了チェック
                float timelimit = Time.time + animation["explosion"].length / 2.0f;
                while (Time.time < timelimit) {
                    yield return null;
                }
                animation.Stop();

                // 血しぶきを設定
                S.V.BloodManager.SetFloorBlood(m_hip.transform.position);

                // 爆発終了処理
                gameObject.SetActiveRecursively(false);

                // ステートを爆発済みに変更
                m_state = ZombieState.EXPLOADED;

                if (m_isExplosionFronPlayer) {
                    SE.V.PlayWOUNDED();
                    S.V.PlayerBlood.Damage();                    
                    // Each explosion at the player costs 20 life; at or below zero, life is
                    // clamped to 0 and the player becomes DEAD.
                    S.V.LifeLevel = S.V.LifeLevel - 20f;                    
                    if(S.V.LifeLevel <= 0f)
                    {
                    	S.V.LifeLevel = 0f;
                    	S.V.PlayerState = PlayerState.DEAD;
                    	SE.V.PlayKILLED();
                    }
                    S.V.HudLifeMater.MoveToTarget(S.V.LifeLevel);
                }

                break;  // ゾンビが地面に消えてる状態を考慮して処理をやめる
            }
            
            if (m_state == ZombieState.SOAKUPBODYSTART) {
                float s = 1.0f;
                Vector3 orgScane = transform.localScale;
                // Scales from full size down to zero at m_soakUp2_speed per second; at speed 2
                // this takes half a second.
                while (s > 0.0f) {
                    transform.localScale = s * orgScane;
                    yield return null;
                    s -= Time.deltaTime * m_soakUp2_speed;
                }
                m_state = ZombieState.EXPLOADED;
                break;  // ゾンビが地面に消えてる状態を考慮して処理をやめる
            }
        }         
    }

	/// <summary>
	/// special hit!! 居合い切り可能ゾンビ認定
	/// </summary>
	public void speciallyHit()
	{
		// A non-ALIVE state is only logged; SPECIALHIT is set regardless, which takes the zombie
		// out of every ALIVE-only path.
		if (m_state != ZombieState.ALIVE) {
			Debug.LogError (this + " Unexpected");
		}
		m_state = ZombieState.SPECIALHIT;
	}

    /// <summary>
    /// Applies to every cached ragdoll rigidbody; gravity is turned on unless told otherwise.
    /// </summary>
    public void SetKinematic(bool b, bool useGravity = true)
    {
        System.Array.ForEach(m_list, r => {
            r.isKinematic = b;
            r.useGravity = useGravity;
        });

    }

	public void ShadowOnOff(bool b)
	{
		// The shadow child is looked up on the first call and cached.
		if (m_shadow == null) {
			m_shadow = ca.Find(gameObject, "Shadow");
		}
		if (b) {
			m_shadow.renderer.enabled = true;
		} else {
			m_shadow.renderer.enabled = false;
		}
	}

    internal void ForceWakeUp()
    {
        // Like WakeUp, but always starts the attack, ignoring m_isDoNotAttackOnWakeUp.
        m_state = ZombieState.ALIVE;       
        StartCoroutine(CheckExplode());
        ca.TimerAction(0.0f, () =>
        {
            Attack_1();
        }, this);
    }
}
