using UnityEngine;

/// <summary>
/// The bullet fired by BikerControl.FireGun: it flies on from the bullet point and, once
/// SelectTarget has handed it a target, homes on it.
/// </summary>
[System.Serializable]
public class BulletControl : MonoBehaviour
{
	public Transform target;
	public float speed = 60;

	public virtual void SelectTarget(Transform obj)
	{
		target = obj;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (target)
			transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		else
			transform.position = transform.position + transform.forward * speed * Time.deltaTime;
	}
}
