/*
 * Destroys any object tagged Hurdle whose collider touches this trigger.
 */
using UnityEngine;
using System;

[Serializable]
public class DestroyMain : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.transform.tag.Equals("Hurdle"))
		{
			Destroy(col.gameObject);
		}
	}
}
