/*
 * Restores the transform's starting local position every LateUpdate, undoing earlier movement
 * within the frame.
 */
using UnityEngine;
using System;

[Serializable]
public class BoneControl : MonoBehaviour
{
	private Vector3 startPosition;

	public virtual void Update()
	{
	}
	
	public virtual void Start()
	{
		startPosition = this.transform.localPosition;
	}
	
	public virtual void LateUpdate()
	{
		this.transform.localPosition = startPosition;
	}
}
