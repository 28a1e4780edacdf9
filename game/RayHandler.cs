/*
 * Sets the biker AI's ray_ flag while a collider whose name contains Car or Enemy stays in the
 * trigger, and clears it when such a collider leaves.
 */
using UnityEngine;

[System.Serializable]
public class RayHandler : MonoBehaviour
{
    public EnemyBikerAI biker_AI;


    public virtual void Start ()
	{
	
	}
	
	public virtual void Update ()
	{
	
	}
	
	public virtual void OnTriggerStay (Collider other) 
	{
		if(other.gameObject.name.Contains("Car") || other.gameObject.name.Contains("Enemy"))
			{ biker_AI.ray_ = true; }
	}
	public virtual void OnTriggerExit (Collider other) 
	{
		if(other.gameObject.name.Contains("Car") || other.gameObject.name.Contains("Enemy"))
			{ biker_AI.ray_ = false; }
	}
}
