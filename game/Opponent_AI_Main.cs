/*
 * Drives a car without pooling or a game controller: the same timer-driven AI picks a lane at 0 or
 * plus or minus 3.5, LineChange eases x toward it, and the front wheel transforms w_l and w_r turn
 * to show the steering. The body rests at yaw -90 and leans to -100 or -80 while changing lanes. A
 * collision with the Player zeroes its motion, and game_over is set one second later.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class Opponent_AI_Main  : MonoBehaviour
{
	public WheelCollider[] wheels_;
	public Transform w_l;
	public Transform w_r;
	public bool game_over;
	public float m_torq;
	public float timer_AI;
	public float timer_;
	public bool Ai_;
	private float cur_x;
	private float des_x;
	public virtual void Awake()
	{
	}
	public virtual void Start()
	{
		cur_x = this.gameObject.transform.position.x;
		des_x = this.gameObject.transform.position.x;
	}
	public virtual void Update()
	{
		float velo_ = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
		if (Ai_)
		{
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
		// The speed cap here is 120 km/h; above it the motor torque is cut, but no brake is
		// applied.
		if (velo_ < 120)
		{
			wheels_[0].motorTorque = m_torq;
			wheels_[1].motorTorque = m_torq;
		}
		else
		{
			wheels_[0].motorTorque = 0;
			wheels_[1].motorTorque = 0;
		}
	}
	
	public virtual void AI()
	{
		RaycastHit hit_r;
		RaycastHit hit_l;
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
		if (cur_x > 0.75f && left_ != false)
		{
			// A car in an outer lane returns to the centre at 0 when the needed side is open;
			// otherwise a coin flip picks 3.5 if the right is open, else -3.5 if the left is.
			des_x = 0;
		}
		else
		{
			if (cur_x < -0.75f && right_ != false)
			{
				des_x = 0;
			}
			else
			{
				int up_down = UnityEngine.Random.Range(0, 2);
				if (up_down > 0 && right_ != false)
				{
					des_x = 3.5f;
				}
				else
				{
					if (left_)
					{
						des_x = -3.5f;
					}
				}
			}
		}
	}
	
	public virtual void LineChange()
	{
		// The factor deltaTime times 0.2 is ten times slower than the pooled car's: at 60 fps x
		// closes about 0.33 percent of the gap per frame.
		this.gameObject.transform.position = new Vector3(Mathf.Lerp(this.gameObject.transform.position.x, des_x, Time.deltaTime * 0.2f), this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		cur_x = this.gameObject.transform.position.x;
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
		// The wheels swing back to 0 at four times deltaTime while the body returns to yaw -90 at
		// twice deltaTime; pitch and roll are then forced to 0 in world space.
		w_l.localEulerAngles = new Vector3(x: w_l.localEulerAngles.x, y: Mathf.LerpAngle(w_l.localEulerAngles.y, 0, Time.deltaTime * 4), z: w_l.localEulerAngles.z);
		w_r.localEulerAngles = new Vector3(x: w_r.localEulerAngles.x, y: Mathf.LerpAngle(w_r.localEulerAngles.y, 0, Time.deltaTime * 4), z: w_r.localEulerAngles.z);
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y, -90, Time.deltaTime * 2), z: this.gameObject.transform.localEulerAngles.z);
		this.gameObject.transform.eulerAngles = new Vector3(x: 0, y: this.gameObject.transform.eulerAngles.y, z: this.gameObject.transform.eulerAngles.z);
		this.gameObject.transform.eulerAngles = new Vector3(x: this.gameObject.transform.eulerAngles.x, y: this.gameObject.transform.eulerAngles.y, z: 0);
	}
	
	public virtual void LineChangeleft()
	{
		// Both front wheels turn toward -30 degrees and the body toward yaw -100, ten degrees off
		// its resting -90.
		w_l.localEulerAngles = new Vector3(x: w_l.localEulerAngles.x, y: Mathf.LerpAngle(w_l.localEulerAngles.y, -30, Time.deltaTime * 2), z: w_l.localEulerAngles.z);
		w_r.localEulerAngles = new Vector3(x: w_r.localEulerAngles.x, y: Mathf.LerpAngle(w_r.localEulerAngles.y, -30, Time.deltaTime * 2), z: w_r.localEulerAngles.z);
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y, -100, Time.deltaTime), z: this.gameObject.transform.localEulerAngles.z);
	}
	
	public virtual void LineChangeright()
	{
		w_l.localEulerAngles = new Vector3(x: w_l.localEulerAngles.x, y: Mathf.LerpAngle(w_l.localEulerAngles.y, 30, Time.deltaTime), z: w_l.localEulerAngles.z);
		w_r.localEulerAngles = new Vector3(x: w_r.localEulerAngles.x, y: Mathf.LerpAngle(w_r.localEulerAngles.y, 30, Time.deltaTime), z: w_r.localEulerAngles.z);
		this.gameObject.transform.localEulerAngles = new Vector3(x: this.gameObject.transform.localEulerAngles.x, y: Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y, -80, Time.deltaTime), z: this.gameObject.transform.localEulerAngles.z);
	}
	
	public virtual void OnCollisionEnter(Collision obj)
	{
		if (obj.gameObject.tag.Equals("Player"))
		{
			this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			StartCoroutine(Hit_Brake());
		}
	}
	
	public virtual IEnumerator Hit_Brake()
	{
		yield return new WaitForSeconds(1);
		game_over = true;
	}
}
