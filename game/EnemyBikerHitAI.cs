/*
 * Holds one enemy rider's kick flags, which its methods set or clear and which EnemyBikerAI_Active
 * reads and clears.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyBikerHitAI : MonoBehaviour
{
	public bool hit_left;

	public bool hit_right;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void HitEnemyLeft()
	{
		hit_left = true;
	}

	public virtual void HitEnemyRight()
	{
		hit_right = true;
	}

	public virtual void HitEnemyLeftFalse()
	{
		hit_left = false;
	}

	public virtual void HitEnemyRightFalse()
	{
		hit_right = false;
	}
}
