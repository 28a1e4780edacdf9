/*
 * Each LateUpdate pins the object's local x to zero, keeping its local y and z.
 */
using UnityEngine;

[System.Serializable]
public class KeepInCenter : MonoBehaviour
{
	public virtual void Start ()
	{
	}
	
	public virtual void LateUpdate ()
	{
		gameObject.transform.localPosition = new Vector3(0,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
	}

}
