/*
 * Moves this object forward along world z at 30 units per second, scaled by each frame's delta
 * time.
 */
using UnityEngine;
using System;

[Serializable]
public class BikeControlMain : MonoBehaviour
{
	public virtual void Start()
	{	
	}
	
	public virtual void Update()
	{
		float zPos = gameObject.transform.position.z + Time.deltaTime*30;
		Vector3 position = gameObject.transform.position;
		position.z = zPos;
		gameObject.transform.position = position;
	}
}
