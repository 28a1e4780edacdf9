/*
 * Drives a pooled enemy rider that is placed relative to the player's bike each frame rather than
 * steered by its wheels: Update sets its position from the player plus the offsets x_des and
 * z_des, which ease toward the targets x_pos and z_pos that AI picks. RayHandle runs in
 * FixedUpdate, and its forward Enemy hits make AI send the rider back behind the player.
 * Otherwise, inside a window near the player and once it holds GameControl.en_, the rider closes
 * in and sets the animator's Hit parameter to kick. Kick flags held in hit_bike become a GetHit
 * message to the player in OnTriggerStay. A Bullet or Enemy trigger, or GetHit, swaps in the
 * ragdoll and starts explodeSelf, whose dest_ flag makes Update slide the wreck back; ResetObject
 * restores the state for reuse.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyBikerAI_Active : MonoBehaviour
{
	public WheelCollider wheel_front;

	public WheelCollider wheel_back;

	public GameObject rg_doll;

	public GameObject rg_doll_rigid;

	public GameObject cur_body_hide;

	public GameControl game_control;

	public Animator anim;

	public bool game_over;

	/// <summary>
	/// Player's speed in km/h (velocity magnitude times 3.6), refreshed each chase frame and used
	/// as the multiplier for the crash forces.
	/// </summary>
	private float speed_cur;

	private NavMeshAgent agent;

	public GameObject target;

	public float speed;

	/// <summary>
	/// Written by speedControl from the player's norm_speed and the z gap between the two bikes.
	/// </summary>
	public float norm_speed = 140f;

	public float m_torq = 500f;

	public bool Ai_;

	/// <summary>
	/// Set by explodeSelf once the rider is wrecked; Update then slides it back and LateUpdate
	/// stops aligning it.
	/// </summary>
	public bool dest_;

	public float timer_AI;

	private float timer_;

	public Transform w_l;

	public Transform w_r;

	public BikeControl player_control;

	public GameObject player_;

	/// <summary>
	/// Cooldown in seconds before AI may attack: 8 at Start, reset to 3 whenever a forward ray sees
	/// an enemy, and counted down only outside the attack window.
	/// </summary>
	private float ai_timer;

	/// <summary>
	/// Delay inside the attack window before the rider claims en_ and moves in; it counts down only
	/// while the rider is in the window.
	/// </summary>
	private float ai_decision_time;

	public bool hitting;

	public EnemyBikerHitAI hit_bike;

	public bool ray_;

	public bool no_AI;

	/// <summary>
	/// Target offsets from the player that AI picks: 0 and -6 trail behind, while ±1 and 1 ride
	/// alongside and slightly ahead.
	/// </summary>
	public float x_pos;

	public float z_pos;

	/// <summary>
	/// Offsets actually applied each frame; they ease toward x_pos and z_pos through Mathf.Lerp, so
	/// the rider glides between positions.
	/// </summary>
	public float x_des;

	public float z_des;

	public Vector3 rg_init_pos;

	public Vector3 rg_dol_init_pos;

	public Vector3 rg_dol_init_rot;

	private float init_mass;

	private bool pri_right;

	private bool pri_left;

	/// <summary>
	/// Name of the last blocking enemy seen; AI resets the offsets and ai_decision_time only when a
	/// differently named one appears.
	/// </summary>
	private string pre_name = "kch nai";

	private float dist_;

	private bool front_;

	private bool right_;

	private bool left_;

	private bool dright_;

	private bool dleft_;

	/// <summary>
	/// Last Enemy-tagged object hit by a forward ray; it keeps its old value on frames when no ray
	/// hits.
	/// </summary>
	private GameObject obj_;

	private float cur_x;

	private float des_x;

	public AudioClip crash_sound;

	public AudioClip bike_sound;

	public GameObject explode;

	public virtual void Start()
	{
		// Ragdoll local poses and the mass are captured once here so ResetObject can restore them
		// when the same instance is reused.
		rg_init_pos = rg_doll.transform.localPosition;
		rg_dol_init_pos = rg_doll_rigid.transform.localPosition;
		rg_dol_init_rot = rg_doll_rigid.transform.localEulerAngles;
		init_mass = GetComponent<Rigidbody>().mass;
		rg_doll.SetActive(value: false);
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			GetComponent<AudioSource>().Play();
		}
		// The rider starts trailing six units behind the player, and the 8 s ai_timer keeps it
		// from attacking right away.
		x_pos = 0f;
		z_pos = -6f;
		z_des = -6f;
		ai_timer = 8f;
		game_control = (GameControl)GameObject.FindWithTag("GameController").GetComponent("GameControl");
		des_x = base.gameObject.transform.position.x;
		player_ = GameObject.FindWithTag("Player");
	}

	public virtual void Update()
	{
		// While the PooledObject component flags the object as waiting to be deployed, all movement,
		// audio and AI are skipped.
		if (base.gameObject.GetComponent<PooledObject>().readyToDeploy)
		{
			return;
		}
		// A pause only pauses the engine audio; the placement logic below still runs during the
		// pause.
		if (game_control.pause_)
		{
			if (PlayerPrefs.GetInt("Sound") == 0)
			{
				GetComponent<AudioSource>().Pause();
			}
		}
		else if (PlayerPrefs.GetInt("Sound") == 0 && !GetComponent<AudioSource>().isPlaying && !dest_ && !game_control.gameOver && !game_over)
		{
			Debug.Log("Audio:" + base.gameObject.name);
			GetComponent<AudioSource>().Play();
		}
		// When either player reference is missing it is looked up again by tag, and that frame
		// does no movement.
		if (!player_ || !player_control)
		{
			player_ = GameObject.FindWithTag("Player");
			player_control = (BikeControl)player_.GetComponent("BikeControl");
		}
		else if (player_control.game_over && dest_)
		{
			base.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			base.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			wheel_back.brakeTorque = 3000f;
			wheel_front.brakeTorque = 3000f;
			wheel_front.motorTorque = 0f;
		}
		else
		{
			// A wrecked rider keeps sliding back because z_pos drops 15 units per second and z_des
			// lags behind it. Example: z_pos starts at -10 from explodeSelf and reaches -25 after
			// one second.
			if (dest_)
			{
				z_pos -= Time.deltaTime * 15f;
				z_des = Mathf.Lerp(z_des, z_pos, Time.deltaTime);
				Vector3 position = base.gameObject.transform.position;
				position.z = player_.transform.position.z + z_des;
				base.gameObject.transform.position = position;
			}
			else if (player_control.game_over)
			{
				base.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
			}
			else if (!game_control.gameOver && player_ != null && !game_over)
			{
				// z snaps to the player's z plus z_des, while x eases toward the player's x plus
				// x_des. Example: with z_des at -6 and the player at z 100, the rider sits at z
				// 94.
				x_des = Mathf.Lerp(x_des, x_pos, Time.deltaTime);
				z_des = Mathf.Lerp(z_des, z_pos, Time.deltaTime * 3f);
				Vector3 position2 = base.gameObject.transform.position;
				position2.z = player_.transform.position.z + z_des;
				base.gameObject.transform.position = position2;
				Vector3 position3 = base.gameObject.transform.position;
				position3.x = Mathf.Lerp(base.gameObject.transform.position.x, player_.transform.position.x + x_des, Time.deltaTime * 3f);
				base.gameObject.transform.position = position3;
				StraightLine();
				speed_cur = player_.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
				// Kick flags are cleared whenever neither kick animation is playing, so a flag
				// left from an earlier kick cannot reach the player through OnTriggerStay.
				if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Kick1") && !anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Kick2") && (hit_bike.hit_left || hit_bike.hit_right))
				{
					hit_bike.hit_right = false;
					hit_bike.hit_left = false;
				}
				// While the player uses nitro, the rider falls back to trailing and AI is not run.
				if (player_control.nitros_enabled)
				{
					x_pos = 0f;
					z_pos = -6f;
				}
				else
				{
					AI();
				}
			}
		}
	}

	/// <summary>
	/// Within 2 units of the player on z the rider matches the player's norm_speed. Behind that
	/// range it adds the gap, and ahead of it it subtracts the gap and clamps to at least 80.
	/// Example: with a player norm_speed of 140, a rider 10 ahead gets 130, while one 100 ahead
	/// gets 40, which is raised to 80.
	/// </summary>
	public virtual void speedControl()
	{
		if (no_AI)
		{
			return;
		}
		if (!(base.gameObject.transform.position.z <= player_.transform.position.z - 2f) && !(base.gameObject.transform.position.z >= player_.transform.position.z + 2f))
		{
			norm_speed = player_control.norm_speed;
			return;
		}
		if (!(base.gameObject.transform.position.z >= player_.transform.position.z - 2f))
		{
			norm_speed = player_control.norm_speed + (player_.transform.position.z - base.gameObject.transform.position.z);
		}
		else if (!(base.gameObject.transform.position.z <= player_.transform.position.z + 2f))
		{
			float dist_ = base.gameObject.transform.position.z - player_.transform.position.z;
			norm_speed = player_control.norm_speed - Mathf.Clamp(dist_, 0f, player_control.norm_speed);
			norm_speed = Mathf.Clamp(norm_speed, 80f, player_control.norm_speed);
		}
	}

	/// <summary>
	/// Each side pair starts 1 unit ahead of and behind the rider, 0.6 to one side and 1 up, and
	/// reaches 4.5 units out; dright_ comes from the rays cast left. The three forward rays start
	/// 1.8 ahead, point straight and 4 degrees to each side, and reach 4 units.
	/// </summary>
	public virtual void RayHandle()
	{
		if (Physics.Raycast(new Vector3(base.transform.position.x - 0.6f, base.transform.position.y + 1f, base.transform.position.z + 1f), Vector3.left, 4.5f))
		{
			dright_ = true;
		}
		else
		{
			dright_ = Physics.Raycast(new Vector3(base.transform.position.x - 0.6f, base.transform.position.y + 1f, base.transform.position.z - 1f), Vector3.left, 4.5f);
		}
		if (Physics.Raycast(new Vector3(base.transform.position.x + 0.6f, base.transform.position.y + 1f, base.transform.position.z + 1f), Vector3.right, 4.5f))
		{
			dleft_ = true;
		}
		else
		{
			dleft_ = Physics.Raycast(new Vector3(base.transform.position.x + 0.6f, base.transform.position.y + 1f, base.transform.position.z - 1f), Vector3.right, 4.5f);
		}
		// front_, right_ and left_ turn true only for Enemy-tagged hits, and each such hit
		// overwrites obj_, so when several rays hit, obj_ holds the left ray's target.
		if (Physics.Raycast(new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z + 1.8f), Vector3.forward, out RaycastHit hit, 4f))
		{
			if (hit.collider.gameObject.tag.Equals("Enemy"))
			{
				front_ = true;
				obj_ = hit.collider.gameObject;
			}
			else
			{
				front_ = false;
			}
		}
		else
		{
			front_ = false;
		}
		if (Physics.Raycast(new Vector3(base.transform.position.x + 0.4f, base.transform.position.y + 1f, base.transform.position.z + 1.8f), Quaternion.Euler(0f, 4f, 0f) * Vector3.forward, out RaycastHit hitInfo, 4f))
		{
			if (hitInfo.collider.gameObject.tag.Equals("Enemy"))
			{
				right_ = true;
				obj_ = hitInfo.collider.gameObject;
			}
			else
			{
				right_ = false;
			}
		}
		else
		{
			right_ = false;
		}
		if (Physics.Raycast(new Vector3(base.transform.position.x - 0.4f, base.transform.position.y + 1f, base.transform.position.z + 1.8f), Quaternion.Euler(0f, -4f, 0f) * Vector3.forward, out RaycastHit hitInfo2, 4f))
		{
			if (hitInfo2.collider.gameObject.tag.Equals("Enemy"))
			{
				left_ = true;
				obj_ = hitInfo2.collider.gameObject;
			}
			else
			{
				left_ = false;
			}
		}
		else
		{
			left_ = false;
		}
	}

	/// <summary>
	/// Any forward ray seeing an enemy sends the rider back behind the player and sets ai_timer to
	/// 3. Otherwise it attacks only while it is between 7 units behind and 5 ahead of the player,
	/// ai_timer has run out, and en_ is free or already its own name.
	/// </summary>
	private void AI()
	{
		if (left_ || right_ || front_)
		{
			Ai_ = true;
			ai_timer = 3f;
			// With a null obj_ or the same blocker as before, only Ai_ and the cooldown are
			// refreshed.
			if (!obj_)
			{
				return;
			}
			if (pre_name.Equals(obj_.name))
			{
				return;
			}
			pre_name = obj_.name;
			// A new blocker resets the target to trailing and delays any attack by 10 s.
			x_pos = 0f;
			z_pos = -6f;
			ai_decision_time = 10f;
		}
		else
		{
			if (!(base.gameObject.transform.position.z <= player_.transform.position.z - 7f) && !(base.gameObject.transform.position.z >= player_.transform.position.z + 5f) && !(ai_timer > 0f) && (game_control.en_.Equals(base.gameObject.name) || game_control.en_.Equals("null")))
			{
				Ai_ = false;
				// roll is CeilToInt(value*10)-1, which gives 0 to 9, or -1 when value is exactly
				// 0. A roll of 6 to 9 puts the rider on the left at x -1 and the rest put it on
				// the right at x +1. The rider jumps there at once and aims 1 unit ahead on z.
				if (x_pos == 0f)
				{
					int roll = Mathf.CeilToInt(UnityEngine.Random.value * 10f);
					roll--;
					if (roll > 5)
					{
						x_pos = -1f;
						x_des = x_pos;
						Vector3 position = base.gameObject.transform.position;
						position.x = player_.transform.position.x + x_des;
						base.gameObject.transform.position = position;
						z_pos = 1f;
					}
					else
					{
						x_pos = 1f;
						x_des = x_pos;
						Vector3 position2 = base.gameObject.transform.position;
						position2.x = player_.transform.position.x + x_des;
						base.gameObject.transform.position = position2;
						z_pos = 1f;
					}
				}
				if (!(ai_decision_time <= 0f))
				{
					ai_decision_time -= Time.deltaTime;
					return;
				}
				// Claiming the shared slot makes every other rider of this type fail the en_
				// check, so only one attacks at a time.
				game_control.en_ = base.gameObject.name;
				// Within 1.3 units to the player's right and 0 to 2 units ahead, the rider closes
				// toward 1 unit right and 0.7 ahead at 3 units per second and sets Hit to 1. The
				// next block mirrors this on the left with Hit 2.
				if (!(base.gameObject.transform.position.x > player_.transform.position.x + 1.3f) && !(base.gameObject.transform.position.x <= player_.transform.position.x) && !(base.gameObject.transform.position.z <= player_.transform.position.z) && !(base.gameObject.transform.position.z >= player_.transform.position.z + 2f))
				{
					base.gameObject.transform.position = Vector3.MoveTowards(base.gameObject.transform.position, new Vector3(player_.transform.position.x + 1f, base.gameObject.transform.position.y, player_.transform.position.z + 0.7f), 3f * Time.deltaTime);
					anim.SetInteger("Hit", 1);
				}
				if (!(base.gameObject.transform.position.x < player_.transform.position.x - 1.3f) && !(base.gameObject.transform.position.x >= player_.transform.position.x) && !(base.gameObject.transform.position.z <= player_.transform.position.z) && !(base.gameObject.transform.position.z >= player_.transform.position.z + 2f))
				{
					base.gameObject.transform.position = Vector3.MoveTowards(base.gameObject.transform.position, new Vector3(player_.transform.position.x - 1f, base.gameObject.transform.position.y, player_.transform.position.z + 0.7f), 3f * Time.deltaTime);
					anim.SetInteger("Hit", 2);
				}
				return;
			}
			// Outside the attack window, the rider releases the shared attacker slot if it holds
			// it, stops kicking and runs down the cooldown.
			Ai_ = true;
			if (game_control.en_.Equals(base.gameObject.name))
			{
				game_control.en_ = "null";
			}
			anim.SetInteger("Hit", 0);
			if (ai_timer > 0f)
			{
				ai_timer -= Time.deltaTime;
			}
		}
	}

	public virtual void FixedUpdate()
	{
		RayHandle();
	}

	/// <summary>
	/// Running StraightLine again after Update and animation keeps the rider's lean and yaw matched
	/// to the player for the rendered frame.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (player_ && player_control && !dest_)
		{
			StraightLine();
		}
	}

	/// <summary>
	/// Prepares the rider for reuse at x = pos. It restores the trailing offsets, the saved ragdoll
	/// pose and the body mass, and clears the wreck flags and readyToDeploy so Update runs again.
	/// ai_decision_time is set to 3, so the first attack still waits.
	/// </summary>
	public virtual void ResetObject(float pos)
	{
		ai_decision_time = 3f;
		Ai_ = true;
		Vector3 position = base.gameObject.transform.position;
		position.x = pos;
		base.gameObject.transform.position = position;
		cur_x = pos;
		des_x = pos;
		x_pos = 0f;
		z_pos = -6f;
		z_des = -6f;
		cur_body_hide.SetActive(value: true);
		rg_doll_rigid.GetComponent<Rigidbody>().velocity = Vector3.zero;
		rg_doll_rigid.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		rg_doll_rigid.transform.localPosition = Vector3.zero;
		rg_doll_rigid.transform.localPosition = rg_dol_init_pos;
		rg_doll_rigid.transform.localEulerAngles = rg_dol_init_rot;
		rg_doll.transform.localPosition = rg_init_pos;
		rg_doll.SetActive(value: false);
		anim.SetBool("crash", value: false);
		game_over = false;
		dest_ = false;
		base.gameObject.GetComponent<Rigidbody>().mass = init_mass;
		base.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		base.gameObject.GetComponent<PooledObject>().readyToDeploy = false;
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			GetComponent<AudioSource>().clip = bike_sound;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// A Bullet or Enemy trigger wrecks the rider once, since game_over blocks repeats. Both
	/// branches hand the bike's velocity to the ragdoll, stop the bike, push both along z, start
	/// explodeSelf and free en_. Only a bullet kill pays CashHandle 100 to the player and plays the
	/// crash sound.
	/// </summary>
	public virtual void OnTriggerEnter(Collider ob)
	{
		if (base.gameObject.GetComponent<PooledObject>().readyToDeploy)
		{
			return;
		}
		if (ob.gameObject.tag.Equals("Bullet") && !game_over)
		{
			game_over = true;
			cur_body_hide.active = false;
			rg_doll.active = true;
			// The velocity is copied before the bike's is zeroed; reversing the order would give
			// the ragdoll zero.
			rg_doll_rigid.GetComponent<Rigidbody>().velocity = base.gameObject.GetComponent<Rigidbody>().velocity;
			base.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			base.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			// The launch force scales with speed_cur, the player's km/h in the last live frame.
			rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 80f) * speed_cur);
			base.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 80f) * speed_cur);
			StartCoroutine(explodeSelf());
			anim.SetBool("crash", value: true);
			game_control.en_ = "null";
			player_.SendMessage("CashHandle", 100);
			if (PlayerPrefs.GetInt("Sound") == 0)
			{
				GetComponent<AudioSource>().clip = crash_sound;
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().Play();
			}
		}
		else if (ob.gameObject.tag.Equals("Enemy") && !game_over)
		{
			game_over = true;
			cur_body_hide.active = false;
			rg_doll.active = true;
			rg_doll_rigid.GetComponent<Rigidbody>().velocity = base.gameObject.GetComponent<Rigidbody>().velocity;
			base.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			base.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 80f) * speed_cur);
			base.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 80f) * speed_cur);
			StartCoroutine(explodeSelf());
			anim.SetBool("crash", value: true);
			game_control.en_ = "null";
		}
	}

	/// <summary>
	/// Runs the same wreck sequence as a bullet hit, but with no cash reward and without checking
	/// game_over first.
	/// </summary>
	public virtual void GetHit()
	{
		game_over = true;
		cur_body_hide.active = false;
		rg_doll.active = true;
		rg_doll_rigid.GetComponent<Rigidbody>().velocity = base.gameObject.GetComponent<Rigidbody>().velocity;
		base.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		base.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 80f) * speed_cur);
		base.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, 80f) * speed_cur);
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			GetComponent<AudioSource>().clip = crash_sound;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().Play();
		}
		StartCoroutine(explodeSelf());
		anim.SetBool("crash", value: true);
		game_control.en_ = "null";
	}

	/// <summary>
	/// A kick lands only while touching the player on the side that matches the flag: hit_right
	/// needs the rider left of the player, and hit_left needs it right. Each flag is cleared before
	/// GetHit is sent, so one flag produces one hit.
	/// </summary>
	public virtual void OnTriggerStay(Collider ob)
	{
		if (!base.gameObject.GetComponent<PooledObject>().readyToDeploy && ob.gameObject.tag.Equals("Player") && !dest_)
		{
			if (hit_bike.hit_right && !(base.gameObject.transform.position.x >= ob.gameObject.transform.position.x))
			{
				hit_bike.hit_right = false;
				ob.gameObject.SendMessage("GetHit");
			}
			if (hit_bike.hit_left && !(base.gameObject.transform.position.x <= ob.gameObject.transform.position.x))
			{
				hit_bike.hit_left = false;
				ob.gameObject.SendMessage("GetHit");
			}
		}
	}

	/// <summary>
	/// Copies the player's lean: z roll is -tilt_max*aNew.x and y yaw is look_max*aNew.x, with x
	/// pitch forced to 0. Example: tilt_max 30, look_max 10 and aNew.x 0.5 give a roll of -15 and a
	/// yaw of 5.
	/// </summary>
	public virtual void StraightLine()
	{
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.z = -player_control.tilt_max * player_control.aNew.x;
		base.transform.localEulerAngles = localEulerAngles;
		Vector3 localEulerAngles2 = base.transform.localEulerAngles;
		localEulerAngles2.y = -player_control.look_max * -player_control.aNew.x;
		base.transform.localEulerAngles = localEulerAngles2;
		Vector3 eulerAngles = base.gameObject.transform.eulerAngles;
		eulerAngles.x = 0f;
		base.gameObject.transform.eulerAngles = eulerAngles;
	}

	/// <summary>
	/// The mass, the 10-unit trailing target and dest_ are all set before the first yield, so they
	/// take effect on the crash frame; the coroutine then only waits 0.8 s.
	/// </summary>
	public virtual IEnumerator explodeSelf()
	{
		base.gameObject.GetComponent<Rigidbody>().mass = 50f;
		z_pos = -10f;
		dest_ = true;
		yield return new WaitForSeconds(0.8f);
	}
}
