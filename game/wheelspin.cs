/*
 * Spins the wheel mesh to match its collider: rpm / 60 * 360 gives degrees per second, so 60 rpm
 * turns it 360 degrees each second.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class wheelspin  : MonoBehaviour
{
	public Transform wheelTransform;
	public WheelCollider wheelCollider;
	public virtual void Start()
	{
		wheelCollider = (WheelCollider)this.gameObject.GetComponent(typeof(WheelCollider));
	}
	
	public virtual void Update()
	{
		wheelTransform.Rotate(0, 0, wheelCollider.rpm / 60 * -360 * Time.deltaTime);
	}
}
