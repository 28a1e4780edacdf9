/*
 * Extends a road ahead of the main camera and removes pieces left behind it, spawning one copy per
 * piece.
 */
using UnityEngine;
using System;

[Serializable]
public class CreatRoad : MonoBehaviour
{
	public GameObject road_;
	
	public Vector3 init_;
	
	public float next_pos;
	
	public float inc_;
	
	public GameObject cam_;
	
	public bool bool_;
	
	public CreatRoad()
	{
		this.inc_ = 23.44677f;
	}
	
	public virtual void Start()
	{
		cam_ = GameObject.FindGameObjectWithTag("MainCamera");
		bool_ = false;
	}
	
	public virtual void Update()
	{
		// Example: with init_.z 100, the camera passing z 80 spawns a piece at 123.44677; bool_
		// blocks repeats, and this object goes once the camera passes 223.44677.
		if (cam_.transform.position.z > init_.z - 20)
		{
			if (!bool_)
			{
				bool_ = true;
				init_.z += inc_;
				Instantiate(road_, new Vector3(init_.x, init_.y, init_.z), Quaternion.identity);
			}
		}
		if (cam_.transform.position.z > init_.z + 100)
		{
			Destroy(gameObject);
		}
	}
}
