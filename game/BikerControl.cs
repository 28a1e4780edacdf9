/*
 * Drives the rider's animation IK and gun on a bike. Update sets IK_Drive from the current
 * base-layer animator state, and OnAnimatorIK then picks one of three poses: aiming at a target
 * found by GetTarget, holding the bike at 0.75 weight, or releasing the hands. FireGun uses
 * ammo_count and the target_obj left by the last aiming pass to spawn a homing or plain bullet.
 * GunEnable and GunDisable swap the in-hand and pocket gun objects.
 */
using UnityEngine;
using System;

[Serializable]
public class BikerControl : MonoBehaviour
{
	public GameObject gun_inhand;
	
	public GameObject gun_pocket;
	
	/// <summary>
	/// Aiming mode flag; IKEnable flips it and it takes priority over driving IK.
	/// </summary>
	public bool ik_;
	
	public GameObject target_obj;
	
	public GameObject target_rotation;
	
	public Animator animator;
	
	public GameObject bullet;
	
	public GameObject bullet_point;
	
	public GameObject right_hand;
	
	public GameObject left_hand;
	
	public GameObject right_Foot;
	
	public GameObject left_Foot;
	
	public int ammo_count;
	
	/// <summary>
	/// True while the animator plays the driving states; recomputed every Update.
	/// </summary>
	public bool IK_Drive;
	
	public virtual void Start()
	{
	}
	
	public virtual void IKEnable()
	{
		if (!ik_)
		{
			ik_ = true;
		}
		else
		{
			ik_ = false;
		}
	}
	
	public virtual void OnAnimatorIK()
	{
		if (animator)
		{
			if (ik_)
			{
				// The target is searched again on every IK pass while aiming, so it follows
				// enemies as they move or vanish.
				target_obj = GetTarget();
				if (target_obj != null)
				{
					animator.SetLookAtWeight(1f);
					animator.SetLookAtPosition(target_obj.transform.position);
				}
				
				if (target_obj != null)
				{
					// The hand aims 1.2 units above the target's origin, and target_rotation is
					// turned toward that point to supply the hand's rotation.
					Vector3 position = new Vector3(target_obj.transform.position.x, target_obj.transform.position.y + 1.2F, target_obj.transform.position.z);
					target_rotation.transform.LookAt(position);
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
					animator.SetIKPosition(AvatarIKGoal.RightHand, position);
					animator.SetIKRotation(AvatarIKGoal.RightHand, target_rotation.transform.rotation);
				}
				
				// Feet stay pinned to the foot markers at full weight while aiming, even when
				// there is no target.
				animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
				animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);
				animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
				animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
				animator.SetIKPosition(AvatarIKGoal.RightFoot, right_Foot.transform.position);
				animator.SetIKRotation(AvatarIKGoal.RightFoot, right_Foot.transform.rotation);
				animator.SetIKPosition(AvatarIKGoal.LeftFoot, left_Foot.transform.position);
				animator.SetIKRotation(AvatarIKGoal.LeftFoot, left_Foot.transform.rotation);
			}
			else
			{
				// Driving pose pulls hands and feet toward the grip and peg markers at 0.75 weight
				// and turns off look-at.
				if (IK_Drive)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.75F);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0.75F);
					animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.75F);
					animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0.75F);
					animator.SetIKPosition(AvatarIKGoal.RightHand, right_hand.transform.position);
					animator.SetIKRotation(AvatarIKGoal.RightHand, right_hand.transform.rotation);
					animator.SetIKPosition(AvatarIKGoal.LeftHand, left_hand.transform.position);
					animator.SetIKRotation(AvatarIKGoal.LeftHand, left_hand.transform.rotation);
					animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.75F);
					animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0.75F);
					animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.75F);
					animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0.75F);
					animator.SetIKPosition(AvatarIKGoal.RightFoot, right_Foot.transform.position);
					animator.SetIKRotation(AvatarIKGoal.RightFoot, right_Foot.transform.rotation);
					animator.SetIKPosition(AvatarIKGoal.LeftFoot, left_Foot.transform.position);
					animator.SetIKRotation(AvatarIKGoal.LeftFoot, left_Foot.transform.rotation);
					animator.SetLookAtWeight(0);
				}
				else
				{
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
					animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
					animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// EnemyBike objects win over Enemy objects, and only targets with z above this rider's z minus
	/// 2 count. Returns null when nothing qualifies.
	/// </summary>
	public virtual GameObject GetTarget()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyBike");
		if (gos.Length > 0)
		{
			for (int i = 0; i < gos.Length; i++)
			{
				// Takes the first bike found that passes the check, not the nearest. Example: with
				// the rider at z 50, a bike at z 49 passes and one at 47 does not.
				if (gos[i].transform.position.z > this.gameObject.transform.position.z - 2)
				{
					return gos[i];
				}
			}
		}
		gos = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject closest = null;
		float closestDist = Mathf.Infinity;
		Vector3 position = this.transform.position;
		for (int i = 0; i < gos.Length; i++)
		{
			Vector3 posDif = gos[i].transform.position - position;
			// Squared distance ranks targets the same as true distance without a square root.
			float currDist = posDif.sqrMagnitude;
			if (currDist < closestDist)
			{
				if (gos[i].transform.position.z > this.gameObject.transform.position.z - 2)
				{
					closest = gos[i];
					closestDist = currDist;
				}
			}
		}
		return closest;
	}
	
	public virtual void Update()
	{
		// The state names include the layer prefix, as IsName expects full paths.
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Blend Tree") || animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Nitro"))
		{
			IK_Drive = true;
		}
		else
		{
			IK_Drive = false;
		}
	}
	
	public virtual void LateUpdate()
	{
	}
	
	public virtual void GunEnable()
	{
		gun_inhand.SetActive(true);
		gun_pocket.SetActive(false);
	}
	
	public virtual void GunDisable()
	{
		gun_inhand.SetActive(false);
		gun_pocket.SetActive(true);
	}
	
	/// <summary>
	/// Does nothing at zero ammo; otherwise one round is used per call.
	/// </summary>
	public virtual void FireGun()
	{
		Debug.Log("Thuss Thuss");
		if (ammo_count > 0)
		{
			ammo_count--;
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				GetComponent<AudioSource>().Play();
			}
			// target_obj is refreshed only while aiming, so it holds the last target found then.
			// The bullet receives SelectTarget only when a target exists.
			if (target_obj != null)
			{
				GameObject bullet_Obj = (GameObject) UnityEngine.Object.Instantiate(bullet, bullet_point.transform.position, bullet_point.transform.rotation);
				bullet_Obj.transform.parent = null;
				bullet_Obj.SendMessage("SelectTarget", target_obj.transform);
			}
			else
			{
				GameObject bullet_Obj1 = (GameObject) UnityEngine.Object.Instantiate(bullet, bullet_point.transform.position, bullet_point.transform.rotation);
				bullet_Obj1.transform.parent = null;
			}
		}
	}
}
