/*
 * Drives a pooled traffic car: Update applies motor and brake torque to the wheel colliders,
 * changes lanes by easing the x position toward a target chosen by AI, and follows pause and
 * game-over state from the shared GameControl. A collision with the Player stops the car and sets
 * game_over, while bullets wear down power_ until explodeSelf runs. ResetObject restores the car
 * when the pool deploys it again, and while PooledObject.readyToDeploy is true, Update returns
 * before doing anything.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class Opponent_AI  : MonoBehaviour
{
	public WheelCollider[] wheels_;
	public Transform w_l;
	public Transform w_r;
	public bool game_over;
	public float m_torq;
	public float timer_AI;
	private float timer_;
	public GameControl game_control;
	public bool Ai_;
	public bool dummy;
	public bool dest_;
	public int power_ = 3;
	private float cur_x;
	private float des_x;
	public GameObject explode;
	public virtual void Awake()
	{
		// Needs one object tagged GameController that carries a GameControl; its pause_ and
		// gameOver flags steer Update.
		game_control = (GameControl)GameObject.FindGameObjectWithTag("GameController").GetComponent("GameControl");
		int rand = UnityEngine.Random.RandomRange(0, 10);
		if (rand > 7)
		{
			if (!dummy)
			{
			}
		}
		wheels_[0].mass = 3000;
		wheels_[1].mass = 3000;
		wheels_[2].mass = 3000;
		wheels_[3].mass = 3000;
	}
	public virtual void Start()
	{
		if (UnityEngine.PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			GetComponent<AudioSource>().Play();
		}
		cur_x = this.gameObject.transform.position.x;
		des_x = this.gameObject.transform.position.x;
	}
	
	public virtual void LateUpdate()
	{
		StraightLine();
	}
	
	public virtual void Update()
	{
		// readyToDeploy marks the car as parked in the pool, so it skips all driving.
		if (gameObject.GetComponent<PooledObject>().readyToDeploy)
		{
			return;
		}
		if (game_over)
		{
			wheels_[0].brakeTorque = 1000;
			wheels_[1].brakeTorque = 1000;
			wheels_[2].brakeTorque = 1000;
			wheels_[3].brakeTorque = 1000;
		}
		if (dest_)
		{
			return;
		}
		if (game_control.pause_)
		{
			if (UnityEngine.PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				GetComponent<AudioSource>().Pause();
			}
		}
		else
		{
			if (UnityEngine.PlayerPrefs.GetInt("Sound", 0) == 0 && !GetComponent<AudioSource>().isPlaying && !dest_ && !game_control.gameOver && !game_over)
			{
				GetComponent<AudioSource>().Play();
			}
		}
		// Speed in km/h: the rigidbody's metres per second times 3.6, so 27.8 m/s is about 100.
		float velo_ = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
		if (!game_control.gameOver)
		{
			if (Ai_)
			{
				// timer_ counts down by frame time; when it runs out it is refilled from timer_AI
				// and a new lane is picked, so AI runs about once every timer_AI seconds.
				if (timer_ > 0)
				{
					timer_ -= Time.deltaTime;
				}
				else
				{
					timer_ = timer_AI;
					AI();
				}
			}
			LineChange();
			// Under 100 km/h the first two wheels get m_torq; above it the car coasts with no
			// motor or brake torque.
			if (velo_ < 100)
			{
				wheels_[0].brakeTorque = 0;
				wheels_[1].brakeTorque = 0;
				wheels_[2].brakeTorque = 0;
				wheels_[3].brakeTorque = 0;
				wheels_[0].motorTorque = m_torq;
				wheels_[1].motorTorque = m_torq;
			}
			else
			{
				wheels_[0].motorTorque = 0;
				wheels_[1].motorTorque = 0;
				wheels_[0].brakeTorque = 0;
				wheels_[1].brakeTorque = 0;
				wheels_[2].brakeTorque = 0;
				wheels_[3].brakeTorque = 0;
			}
		}
		else
		{
			wheels_[0].motorTorque = 0;
			wheels_[1].motorTorque = 0;
			wheels_[0].brakeTorque = 100;
			wheels_[1].brakeTorque = 100;
			wheels_[2].brakeTorque = 100;
			wheels_[3].brakeTorque = 100;
			if (UnityEngine.PlayerPrefs.GetInt("Sound", 0) == 0 && GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Stop();
			}
		}
	}
	
	public virtual void AI()
	{
		RaycastHit hit_r;
		RaycastHit hit_l;
		// Both rays start one unit above the car and reach 100 units; a side counts as open only
		// when its hit distance exceeds 4.5.
		Physics.Raycast(new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z), Vector3.left, out hit_l, 100);
		Physics.Raycast(new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z), Vector3.right, out hit_r, 100);
		bool right_ = false;
		bool left_ = false;
		if (hit_r.distance <= 4.5f)
		{
		}
		else
		{
			right_ = true;
		}
		if (hit_l.distance <= 4.5f)
		{
		}
		else
		{
			left_ = true;
		}
		// A car right of 0.75 or left of -0.75 heads for 0.75 when the needed side is open;
		// otherwise a coin flip sends it to 4.75 if the right is open, else to -3.25 if the left
		// is, and if neither applies des_x keeps its value.
		if (cur_x > 0.75f && left_ != false)
		{
			des_x = 0.75f;
		}
		else
		{
			if (cur_x < -0.75f && right_ != false)
			{
				des_x = 0.75f;
			}
			else
			{
				int up_down = UnityEngine.Random.Range(0, 2);
				if (up_down > 0 && right_ != false)
				{
					des_x = 4.75f;
				}
				else
				{
					if (left_)
					{
						des_x = -3.25f;
					}
				}
			}
		}
	}
	
	public virtual void LineChange()
	{
		// The factor deltaTime times 2 moves x by a share of the remaining gap each frame: at 60
		// fps about 3.3 percent.
		this.gameObject.transform.position = new Vector3(Mathf.Lerp(this.gameObject.transform.position.x, des_x, Time.deltaTime * 2), this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		cur_x = this.gameObject.transform.position.x;
		// More than 0.75 past the target on either side yaws the car toward -100 or -80 degrees;
		// inside that band it straightens.
		if (cur_x > des_x + 0.75f)
		{
			LineChangeleft();
		}
		else
		{
			if (cur_x < des_x - 0.75f)
			{
				LineChangeright();
			}
			else
			{
				StraightLine();
			}
		}
	}
	
	public virtual void StraightLine()
	{
		// Together the three assignments zero every Euler angle; LateUpdate calls this after
		// Update, so the car ends each frame upright at yaw 0.
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: 0.0f, z: this.gameObject.transform.localEulerAngles.z);
		this.gameObject.transform.localEulerAngles = new Vector3(x: 0.0f, y: this.gameObject.transform.localEulerAngles.y, z: this.gameObject.transform.localEulerAngles.z);
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: this.gameObject.transform.localEulerAngles.y, z: 0.0f);
	}
	
	public virtual void LineChangeleft()
	{
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y, -100, Time.deltaTime), z: this.gameObject.transform.localEulerAngles.z);
	}
	
	public virtual void LineChangeright()
	{
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y, -80, Time.deltaTime), z: this.gameObject.transform.localEulerAngles.z);
	}
	
	public virtual void OnCollisionEnter(Collision obj)
	{
		if (obj.gameObject.tag.Equals("Player"))
		{
			this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			Hit_Brake();
		}
		if (obj.gameObject.tag.Equals("Bullet") && !dest_)
		{
			// power_ starts at 3, so two hits lower it to 1 and the third starts the explosion;
			// dest_ keeps later hits from counting.
			if (power_ > 1)
			{
				power_--;
			}
			else
			{
				StartCoroutine(explodeSelf());
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag.Equals("Bullet") && !dest_)
		{
			if (power_ > 1)
			{
				power_--;
			}
			else
			{
				StartCoroutine(explodeSelf());
			}
		}
	}
	
	public virtual void ResetObject(float pos)
	{
		// Returns a pooled car to a fresh state in lane pos: full power, mass 10, no velocity,
		// physics on, and tagged Enemy again.
		cur_x = pos;
		des_x = pos;
		power_ = 3;
		transform.GetComponent<Rigidbody>().mass = 10;
		transform.GetComponent<Rigidbody>().isKinematic = false;
		transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
		transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		dest_ = false;
		gameObject.GetComponent<PooledObject>().readyToDeploy = false;
		gameObject.tag = "Enemy";
	}
	
	public virtual IEnumerator explodeSelf()
	{
		// dest_ stops driving and bullet hits at once, while the CarDestroy tag is applied only
		// 0.8 seconds after the explosion effect spawns.
		transform.GetComponent<Rigidbody>().mass = 100;
		dest_ = true;
		Instantiate(explode, gameObject.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.8f);
		gameObject.tag = "CarDestroy";
	}
	
	public virtual void Hit_Brake()
	{
		game_over = true;
	}
}
