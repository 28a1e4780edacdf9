/*
 * Spawns the cars prefabs in turn at this object's position, first after one second and then every
 * time seconds.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainMenuSpawn  : MonoBehaviour
{
	public GameObject[] cars;
	public GameObject[] Bikes;
	public float time = 1;
	public int index;
	public virtual void Start()
	{
		InvokeRepeating("sapwn_obj", 1, time);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void sapwn_obj()
	{
		// index advances before spawning and wraps to 0 after the last entry, so with three cars
		// the order is 1, 2, 0, 1.
		if (index < cars.Length - 1)
		{
			index++;
		}
		else
		{
			index = 0;
		}
		Instantiate(cars[index], this.gameObject.transform.position, this.gameObject.transform.rotation);
	}
}
