/*
 * Places traffic, boost pickups and enemy bikes ahead of the player from fixed pools, marking used
 * cars and boosts as not ready to deploy. After playerselect picks the bike and waits, Update
 * keeps the spawner a fixed z distance ahead of the player. While the game is not over, it also
 * runs two countdowns: one spawns cars and possibly an enemy, and the other starts the boost
 * coroutine every 10 seconds. Lanes are the x values in spawn_pos, and the pools are walked in
 * rotation by index and index2.
 */
using UnityEngine;

[System.Serializable]
public class SpawnObjects : MonoBehaviour
{
	public GameObject[] cars;
	public GameObject[] bost_nos;
	public GameObject[] enemyBikes;
	public float distance;
	public GameObject player ;
	public float time = 1;
	private bool start = false;
	public GameControl game_control;
	public float min_point ;
	public float max_point ;
	public bool increase = true ;
	
	public float speed = 5 ;
	public int count_ = 0 ;
	public float ab_timer ;
	public float [] spawn_pos ;
	public float spawnTimer = 0;
	public float enemy_timer = 0;

    public float sp;
    /// <summary>
    /// Rotation cursors into cars and enemyBikes. Both advance before use, so with at least two
    /// cars the first car used is at index 1.
    /// </summary>
    private int index = 0; public int index2 = 0;
    public Vector3 pos_player;
    
	public virtual void Start ()
	{
		StartCoroutine(playerselect());

	}
	public virtual System.Collections.IEnumerator playerselect()
	{
		yield return new WaitForSeconds(0.4f);
		player = game_control.bikes_[PlayerPrefs.GetInt("Bike_Num",0)];
		yield return new WaitForSeconds(1);
		start = true;
	}

    public virtual void Update ()
	{
        if (!player)
            return;
        // Converts m/s to km/h; for example, 50 m/s gives 180.
        sp = player.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        // Enemy bikes are placed 6 units behind the player.
        pos_player = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z - 6);
        if (!game_control.gameOver)
		{			
			if(enemy_timer > 0)
			enemy_timer -= Time.deltaTime;

			if(start==true)
			{
				float zDistance = player.transform.position.z + distance;
				Vector3 temp = gameObject.transform.position;
				temp.z= zDistance; 
				gameObject.transform.position = temp;
			}
			if(spawnTimer>0)
				spawnTimer-=Time.deltaTime;
			else
			{ 
				sapwn_obj();
				// Higher speed gives a shorter gap, clamped to 1..4 seconds: 100 km/h gives 1.5,
				// and 300 km/h gives 0.5, which clamps to 1. On every seventh spawn, count_ is
				// past 5, so it resets and the gap becomes 5 seconds.
				spawnTimer = 2 - (sp/200);
			    spawnTimer = Mathf.Clamp(spawnTimer, 1, 4);
                if (count_ > 5) {
					count_ = 0;
					spawnTimer = 5;
				}else{
					count_ = count_ + 1;}	}

			if(ab_timer>0)
				ab_timer-=Time.deltaTime;
			else
			{
				ab_timer = 10;
				StartCoroutine(spawn_bos_nos());
			}

		}
	}
	/// <summary>
	/// Places one car in a random lane. It adds two more in the following lanes between 150 and 200
	/// km/h, or one more above 210. A car still in use is skipped, but the cursors advance anyway.
	/// Then it tries an enemy bike.
	/// </summary>
	public virtual void sapwn_obj()
	{
        if (index < cars.Length - 1) index++;
        else index = 0;
		Vector3 pos_ = transform.position ;
		// Picks lane 0..Length-1. For example, with 3 lanes a Random.value of 0.5 gives ceil(1.5)
		// = 2, minus 1 is lane 1; the clamp turns a product of 0 into lane 0.
		int rndNr = Mathf.CeilToInt(Mathf.Clamp(Random.value * spawn_pos.Length, 1, spawn_pos.Length));
		rndNr = rndNr-1;
		pos_.x = spawn_pos[rndNr];
        if(cars[ index ].GetComponent<PooledObject>().readyToDeploy)
        {
            cars[index].GetComponent<PooledObject>().readyToDeploy = false;
            cars[index].transform.position = pos_;
            // ResetObject is sent the lane x.
            cars[index].SendMessage("ResetObject", pos_.x);
        }

		if(sp>150 && sp < 200)
		{
            if (index < cars.Length - 1) index++;
            else index = 0;

			// Each extra car takes the next lane, wrapping to 0 after the last.
			if(rndNr == spawn_pos.Length-1)
				rndNr = 0;
			else
				rndNr ++;
			pos_.x = spawn_pos[rndNr];
            if (cars[index].GetComponent<PooledObject>().readyToDeploy)
            {
                cars[index].GetComponent<PooledObject>().readyToDeploy = false;
                cars[index].transform.position = pos_;
                cars[index].SendMessage("ResetObject", pos_.x);
            }


            if (index < cars.Length - 1) index++;   
            else index = 0;

            if (rndNr == spawn_pos.Length - 1)
				rndNr = 0;
			else
				rndNr ++;
			pos_.x = spawn_pos[rndNr];
            if (cars[index].GetComponent<PooledObject>().readyToDeploy)
            {
                cars[index].GetComponent<PooledObject>().readyToDeploy = false;
                cars[index].transform.position = pos_;
                cars[index].SendMessage("ResetObject", pos_.x);
            }
				    

        }
		if(sp>210)
		{
            if (index < cars.Length - 1) index++;
            else index = 0;

            if (rndNr == spawn_pos.Length - 1)
				rndNr = 0;
			else
				rndNr ++;
			pos_.x = spawn_pos[rndNr];
            if (cars[index].GetComponent<PooledObject>().readyToDeploy)
            {
                cars[index].GetComponent<PooledObject>().readyToDeploy = false;
                cars[index].transform.position = pos_;
                cars[index].SendMessage("ResetObject", pos_.x);
            }
        }

        InsEnemy();
	}
    /// <summary>
    /// Places boost 0 in a random lane, then after 3 seconds places boost 1 in a newly drawn random
    /// lane, each only if it is ready to deploy.
    /// </summary>
    public virtual System.Collections.IEnumerator spawn_bos_nos()
    {
        Vector3 pos_ = transform.position;
        int rndNr = Mathf.CeilToInt(Mathf.Clamp(Random.value * spawn_pos.Length, 1, spawn_pos.Length));
        rndNr = rndNr - 1;
        pos_.x = spawn_pos[rndNr];
        // Boosts use a fixed y instead of the spawner's height.
        pos_.y = 96.68f;
        if (bost_nos[0].GetComponent<PooledObject>().readyToDeploy)
        {
            bost_nos[0].GetComponent<PooledObject>().readyToDeploy = false;
            bost_nos[0].transform.position = pos_;
        }

        yield return new WaitForSeconds(3);
        pos_ = transform.position;
        int rndNr1 = Mathf.CeilToInt(Mathf.Clamp(Random.value * spawn_pos.Length, 1, spawn_pos.Length));
        rndNr1 = rndNr1 - 1;
        pos_.x = spawn_pos[rndNr1];
        pos_.y = 96.68f;
        if (bost_nos[1].GetComponent<PooledObject>().readyToDeploy)
        {
            bost_nos[1].GetComponent<PooledObject>().readyToDeploy = false;
            bost_nos[1].transform.position = pos_;
        }
    }
    /// <summary>
    /// Returns at the first enemy not ready to deploy, so no enemy spawns while any is in use.
    /// Otherwise, once enemy_timer has run out, it restarts the 5 second timer and places the next
    /// pooled enemy behind the player.
    /// </summary>
    public virtual void InsEnemy()
    {
        int allObjectsCount=0;

        foreach(GameObject gameObj in enemyBikes)
        {
            if(!gameObj.GetComponent<PooledObject>().readyToDeploy)
            {
                allObjectsCount++;
                return;
            }
        }
        if (enemy_timer > 0) return;
        
        enemy_timer = 5;
        if (index2 < enemyBikes.Length - 1) index2++;
        else index2 = 0;

        if (enemyBikes[index2].GetComponent<PooledObject>().readyToDeploy)
        {
            enemyBikes[index2].transform.position = pos_player;
            enemyBikes[index2].SendMessage("ResetObject", pos_player.x);
        }       
    }
}
