/*
 * Manages the zombies of the parent Room. Propagate must run first. It builds a shuffled pool of
 * inactive zombies, waits for the frame to end, then places m_numOfZombies of them on random grid
 * spots at floor height in m_list. Revive and door-entry paths later draw more zombies from the
 * same pool and swap them into m_list slots whose zombie has exploded. The counting methods read
 * m_list, so they need Propagate to have filled it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zbLocater : MonoBehaviour
{
	Room m_room;
	GameObject m_floor;

	public int m_numOfMeteo = 1;
	public GameObject m_prefabMeteo;

	public int m_numOfStar = 1;
	public GameObject m_prefabStar;

	public int m_numOfMoon = 1;
	public GameObject m_prefabMoon;

	public int m_numOfSun = 1;
	public GameObject m_prefabSun;

	/// <summary>
	/// Shuffled pool filled by Propagate. m_index is the next unused entry.
	/// </summary>
	private List<zbController> m_depot;
	private int m_index;

	public zbController[] m_list;
	
	public int m_numOfZombies;
	public List<zbController> m_listRevive;
	public List<zbController> m_listEnter;
	
	void OnEnable ()
	{
		m_room = this.transform.parent.GetComponent<Room>();
	}

	/// <summary>
	/// Hands out pool entries in order. m_index only grows, so a zombie is handed out at most once
	/// until Propagate rebuilds the pool.
	/// </summary>
	zbController GetNewZombie(){
		if(m_index>=m_depot.Count){
			Debug.LogError("Unexpcted");
		}
		zbController ret = m_depot[m_index];
		m_index++;
		return ret;
	}

	public Room GetRoom(){
		return m_room;
	}
	
	public IEnumerator Propagate() {
		m_depot = new List<zbController>(); //depot init

		int total;
		// Wood rooms get a pool of 20 zombies; every other room type gets 300.
		if (m_room.m_roomSetting.roomType == RoomType.WOOD) 
		{
			total = 20;
		} 
		else 
		{
			total = 300;
		}

		List<zbController> vdepot = new List<zbController>();

		System.Action <int,GameObject,float> act = delegate (int n, GameObject prefab, float rateBlack) {
			if (n == 0) 
			{
				return;
			}
			List<zbController> l = new List<zbController>();
			for (int i=0; i<n; i++) 
			{
				GameObject newZombie = (GameObject)GameObject.Instantiate(prefab);

				zbController zi = newZombie.GetComponent<zbController>();
				zi.name = prefab.name + "_" + i;
				zi.transform.parent = this.transform;
				
				newZombie.GetComponent<zbCostume>().Init ();

				newZombie.SetActiveRecursively(false);
				l.Add (zi);
			}
			// Percentage of the n new zombies to turn black, rounded down. For example, n = 20 at
			// 25 gives 5. The only call passes 0, so none change.
			int numOfBlack = (int)(n * rateBlack / 100.0f);
			for (int i=0; i<numOfBlack; i++) 
			{
				l[i].GetComponent<zbCostume>().ChengeToBlack();
			}
			vdepot.AddRange(l);
		};


		//child clear
		if (this.transform.childCount > 0) 
		{
			// Children are collected before anything is created. The zombies from act below are
			// parented here afterwards, so they are not in this list and are not destroyed.
			List<GameObject> ll = new List<GameObject>();
			for(int i=0;i<this.transform.childCount;i++)
			{
				ll.Add(this.transform.GetChild(i).gameObject);
			}
			foreach(GameObject go in ll)
			{
				Destroy(go);
			}
		}

		act(total,m_prefabMeteo,0);

		// Random picks without replacement move every zombie into m_depot in a shuffled order.
		while (vdepot.Count > 0) {
			zbController z = vdepot[Random.Range(0,vdepot.Count)];
			m_depot.Add(z);
			vdepot.Remove(z);
		}
		m_index = 0;

		// Waits one frame and then for the end of the next frame before reading the floor bounds.
		yield return null;

		yield return new WaitForEndOfFrame ();

		m_floor = m_room.GetFloor ();
		// Top surface of the floor: bounds centre y plus half-height.
		float floorY = m_floor.renderer.bounds.center.y + m_floor.renderer.bounds.extents.y;
	
		ZombieAIData [] zaidList = Attack.CreateAIData_Default(m_room.m_roomSetting);
		// One entry and one slot a placed zombie; m_numOfZombies must not exceed the 10 grid spots.
		System.Array.Resize(ref zaidList, m_numOfZombies);
		Vector3 [] poslist = zbLocation.GetRandom(10);
		for (int i=0; i<zaidList.Length; i++) 
		{
			zaidList[i].position = new Vector3(poslist[i].x,floorY,poslist[i].z);
		}
		Attack.ModifyAIData(m_room.m_roomSetting.cmd ,ref zaidList ,ref m_room.m_roomSetting);

		// Each placed zombie is linked both ways with its AI data and is given its slot index as
		// m_guiRow.
		m_list = new zbController[m_numOfZombies];
		for (int i=0; i<m_numOfZombies; i++) 
		{
			zbController z = GetNewZombie ();
			z.m_ForceStandUp = true;
			z.m_zbAIData = zaidList[i];
			zaidList[i].control = z;
			z.gameObject.SetActiveRecursively(true);
			m_list[i] = z;

			z.m_guiRow = i;
		}
	}

	public void WakeUp(){
		System.Array.ForEach(m_list,(z)=>{
			z.ForceWakeUp();
		});
	}

	public bool CheckNewZombieAvailable ()
	{
		if (m_index >= m_depot.Count)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The counting methods consider only zombies whose GameObject is active and that are in the
	/// requested state.
	/// </summary>
	public int GetNumberOfAlive ()
	{
		int num = 0;
		foreach (zbController vv in m_list) 
		{
			if (vv.gameObject.active && vv.GetState() == ZombieState.ALIVE) 
			{
				++num;
			}
		}
		return num;
	}
	
	public int GetNumberOfDead ()
	{
		int num = 0;
		foreach (zbController vv in m_list) 
		{
			if (vv.gameObject.active && vv.GetState() == ZombieState.DEAD) 
			{
				++num;
			}
		}
		return num;
	}

	public int GetExploding () 
	{
		int num = 0;
		foreach (zbController vv in m_list) 
		{
			if (vv.gameObject.active && vv.GetState() == ZombieState.EXPLODESTART) 
			{
				++num;
			}
		}
		return num;
	}

	public int GetNumberOfAliveOrHit ()
	{
		int num = 0;
		foreach (zbController vv in m_list) 
		{
			if (vv.gameObject.active) 
			{
				if(vv.GetState() == ZombieState.ALIVE || vv.GetState() == ZombieState.HIT) 
				{
					++num;
				}
			}
		}
		return num;
	}

	public int GetNumberOfAliveGroup (AttackGroup group)
	{
		int num = 0;
		// Counts through the room's group data and its control links rather than m_list, and does
		// not check whether the object is active.
		ZombieAIData [] data = m_room.m_roomSetting.GetGroupData(group).list;
		foreach (ZombieAIData vd in data) 
		{
			if (vd.control.GetState() == ZombieState.ALIVE) 
			{
				++num;
			}
		}
		return num;
	}

	public void SetupReviveZombies (int roof_index)
	{
		// Revived zombies start at a fixed height of 10. FalldownAndWakeUp later drops them to the
		// real floor.
		var floorY = 10;
		
		ZombieAIData [] list = Attack.CreateAIData_Roof (m_room.m_roomSetting,roof_index);

		// Needs m_numOfZombies grid spots and at least m_numOfZombies entries in the roof AI data.
		Vector3 [] poss = zbLocation.GetRandom(m_numOfZombies);

		m_listRevive = new List<zbController>();
		for (int i = 0; i < m_numOfZombies; i++) {
			var z = GetNewZombie();
			z.m_zbAIData = list [i];
			list [i].control = z;	// soft link
			z.m_zbAIData.position = new Vector3(poss[i].x,floorY,poss[i].z);
			z.gameObject.SetActiveRecursively(true);
			z.m_guiRow = i;
			m_listRevive.Add(z);
		}

	}

	public void StartRevivePropagate (System.Action act)
	{
		StartCoroutine(PropagetReviveZombiesFlow(act));
	}

	IEnumerator PropagetReviveZombiesFlow (System.Action act)
	{
		// m_floor is set by Propagate, which must have run first.
		float floorY = m_floor.renderer.bounds.center.y + m_floor.renderer.bounds.extents.y;

		var t = Time.time;
		
		while (m_listRevive.Count > 0) {
			yield return null;

			var dt = Time.time - t;

			// Iterates over a copy so that Remove does not change the list being enumerated. The
			// break after one swap places at most one revived zombie per frame.
			foreach (var z in m_listRevive.ToArray()) {
				bool bzv = false;
				// A zombie is ready once its showUpTime is less than the seconds elapsed since the
				// flow started. It still waits until some m_list slot holds an exploded zombie.
				// The loop keeps going every frame until every revived zombie has taken a slot.
				if (z.m_zbAIData.showUpTime < dt) {
					for (var i = 0; i < m_list.Length; i++) {
						if (m_list [i].GetState () == ZombieState.EXPLOADED) {
							Destroy (m_list [i].gameObject);
							m_list [i] = z;
							z.FalldownAndWakeUp (floorY);
							m_listRevive.Remove (z);
							bzv = true;
							break;
						}
					}
						
				}
				if (bzv) {
					break;
				}
			}
		}

		// After all revived zombies are placed, the flow waits 2 seconds and then runs the
		// callback.
		yield return new WaitForSeconds(2);
				
		act();
	}


	zbController SetupEnterZombie (int num_index, int door_index, Vector3 pos)
	{
		ZombieAIData data = Attack.CreateAIData_Door (m_room.m_roomSetting, door_index, pos);

		zbController z =  GetNewZombie ();
		z.m_zbAIData = data;
		data.control = z;	// soft link
		z.m_zbAIData.position = pos;
		z.gameObject.SetActiveRecursively (true);
		z.m_guiRow = num_index;
		return z;
	}

	public void StartEnterZombie (int numindex, int door_index, Vector3 i_pos, Vector3 i_dir, System.Action actOk)
	{
		// Reuses the first slot whose zombie has exploded. If no slot has one, this returns
		// without creating a zombie or calling actOk.
		int	v = -1;
		for(int i=0; i<m_list.Length; i++){
			if (m_list [i].GetState () == ZombieState.EXPLOADED) {
				v =i;
				break;
			}
		}
		if(v == -1){
			return;
		}

		float floorY = m_floor.renderer.bounds.center.y + m_floor.renderer.bounds.extents.y;
		Vector3 fixedPos = new Vector3(i_pos.x,floorY,i_pos.z);

		var newZom = SetupEnterZombie (numindex, door_index, fixedPos);
		// The new zombie's animation is stopped before the old one is destroyed and the slot is
		// replaced, and EnterDoor runs after that.
		newZom.animation.Stop();
		Destroy ( m_list [v].gameObject);

		m_list [v] = newZom;

		newZom.EnterDoor(i_dir);
		actOk();
	}

	internal void StopAttack ()
	{
		// The flag is set only on zombies currently in m_list. Zombies swapped in later are not
		// affected.
		System.Array.ForEach (m_list, (z) => {
			z.m_isDoNotAttackOnWakeUp = true;
		});
	}

	internal void SetRandomSpeed ()
	{
		// Picks one random slot. Only an alive zombie is sped up, so a call can have no effect.
		int v = Random.Range (0, m_list.Length);
		var z = m_list [v];
		if (z != null && z.GetState() == ZombieState.ALIVE) 
		{
			z.m_move1Speed = 5.0f;
		} 
	}
}
