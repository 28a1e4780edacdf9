/*
 * Keeps a spawner a fixed distance ahead of the player's chosen bike and places traffic, boost
 * pickups and enemy riders from it. playerselect picks the bike from GameControl.bikes_ by the
 * stored Bike_Num, then a second later sets start so the spawner begins following. Update runs a
 * spawn timer that shortens with player speed and a 10 s boost timer. Each spawn also queues
 * InsEnemy, which adds a rider behind the player when none tagged EnemyBike exists.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemySpawn : MonoBehaviour
{
	public GameObject[] cars;

	public GameObject[] bost_nos;

	public GameObject[] enemyBikes;

	public float distance;

	public GameObject player;

	public float time = 1f;

	private bool start;

	public GameControl game_control;

	public float min_point;

	public float max_point;

	public bool increase;

	public float speed;

	public int count_;

	public float ab_timer;

	public float[] spawn_pos;

	public float spawnTimer;

	private int index;

	public int index2;

	public Vector3 pos_player;

	public virtual void Start()
	{
		StartCoroutine(playerselect());
	}

	public virtual IEnumerator playerselect()
	{
		yield return new WaitForSeconds(0.4f);
		player = game_control.bikes_[PlayerPrefs.GetInt("Bike_Num")];
		yield return new WaitForSeconds(1f);
		start = true;
	}

	public virtual void Update()
	{
		if (!player)
		{
			return;
		}
		float speed_kmh = player.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
		if (!game_control.gameOver)
		{
			if (start)
			{
				Vector3 position = base.gameObject.transform.position;
				position.z = player.transform.position.z + distance;
				base.gameObject.transform.position = position;
			}
			if (spawnTimer <= 0f)
			{
				sapwn_obj();
				// The interval is 2 - kmh/200, kept between 0.7 and 4 s. Example: 100 km/h gives
				// 1.5 s, while 300 km/h gives 0.5, which is raised to 0.7.
				spawnTimer = 2f - speed_kmh / 200f;
				spawnTimer = Mathf.Clamp(spawnTimer, 0.7f, 4f);
			}
			else
			{
				spawnTimer -= Time.deltaTime;
			}
			if (ab_timer <= 0f)
			{
				ab_timer = 10f;
				StartCoroutine(spawn_bos_nos());
			}
			else
			{
				ab_timer -= Time.deltaTime;
			}
			// InsEnemy places new riders at pos_player, 6 units behind the player; it refreshes
			// only while the game runs.
			pos_player = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z - 6f);
		}
	}

	/// <summary>
	/// Adds a car only while fewer than 5 Enemy-tagged objects exist. index is advanced before use,
	/// so cars are taken in order starting at cars[1] when there are at least two. InsEnemy is
	/// queued on every call, even when no car is added.
	/// </summary>
	public virtual void sapwn_obj()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("Enemy");
		Debug.Log("Count" + array.Length);
		if (array.Length < 5)
		{
			if (index < cars.Length - 1)
			{
				index++;
			}
			else
			{
				index = 0;
			}
			Vector3 position = base.transform.position;
			// Maps Random.value onto a 0 to Length-1 index; a value of exactly 0 gives 0 too.
			int rndNr = Mathf.CeilToInt(Mathf.Clamp(UnityEngine.Random.value * spawn_pos.Length, 1, spawn_pos.Length));
			rndNr--;
			position.x = spawn_pos[rndNr];
			GameObject car = (GameObject)UnityEngine.Object.Instantiate(cars[index], position, Quaternion.identity);
			// The count_ suffix gives each spawned object a distinct name, which the rider AI
			// compares through pre_name and en_.
			car.name = car.name + count_;
			count_++;
		}
		StartCoroutine(InsEnemy());
	}

	/// <summary>
	/// Spawns bost_nos[0] in a random lane, then 3 s later spawns bost_nos[1] in another random
	/// lane from the spawner's newer position, both at a fixed height.
	/// </summary>
	public virtual IEnumerator spawn_bos_nos()
	{
		Vector3 position = base.transform.position;
		int rndNr = Mathf.CeilToInt(Mathf.Clamp(UnityEngine.Random.value * spawn_pos.Length, 1, spawn_pos.Length));
		rndNr--;
		position.x = spawn_pos[rndNr];
		GameObject boost = (GameObject)UnityEngine.Object.Instantiate(bost_nos[0], new Vector3(position.x, 96.68038f, position.z), Quaternion.identity);
		boost.name = boost.name + count_;
		count_++;
		yield return new WaitForSeconds(3f);
		position = base.transform.position;
		int rndNr1 = Mathf.CeilToInt(Mathf.Clamp(UnityEngine.Random.value * spawn_pos.Length, 1, spawn_pos.Length));
		rndNr1--;
		position.x = spawn_pos[rndNr1];
		GameObject boost1 = (GameObject)UnityEngine.Object.Instantiate(bost_nos[1], new Vector3(position.x, 96.68038f, position.z), Quaternion.identity);
		boost1.name = boost1.name + count_;
		count_++;
	}

	/// <summary>
	/// After 1 s, adds a rider at pos_player only if no EnemyBike-tagged object exists, cycling
	/// through enemyBikes the same way as cars.
	/// </summary>
	public virtual IEnumerator InsEnemy()
	{
		yield return new WaitForSeconds(1f);
		GameObject[] array = GameObject.FindGameObjectsWithTag("EnemyBike");
		Debug.Log("Count" + array.Length);
		if (array.Length < 1)
		{
			if (index2 < enemyBikes.Length - 1)
			{
				index2++;
			}
			else
			{
				index2 = 0;
			}
			GameObject bike = (GameObject)UnityEngine.Object.Instantiate(enemyBikes[index2], pos_player, Quaternion.identity);
			bike.name = bike.name + count_;
			count_++;
		}
	}
}
