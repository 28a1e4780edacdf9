using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Holds flags that record whether an enemy was hit on the left or right side. Other scripts set
/// and clear them by name.
/// </summary>
[Serializable]
public class HitBikerControl  : MonoBehaviour
{
	/// <summary>
	/// The hit left.
	/// </summary>
	public bool hit_left;
	/// <summary>
	/// The hit right.
	/// </summary>
	public bool hit_right;
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	/// <summary>
	/// Hits the enemy left.
	/// </summary>
	public virtual void HitEnemyLeft()
	{
		hit_left = true;
	}
	/// <summary>
	/// Hits the enemy left false.
	/// </summary>
	public virtual void HitEnemyLeftFalse()
	{
		hit_left = false;
	}
	/// <summary>
	/// Hits the enemy right.
	/// </summary>
	public virtual void HitEnemyRight()
	{
		hit_right = true;
	}
	/// <summary>
	/// Hits the enemy right false.
	/// </summary>
	public virtual void HitEnemyRightFalse()
	{
		hit_right = false;
	}
}
