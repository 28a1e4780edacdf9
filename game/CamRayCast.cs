using UnityEngine;

/// <summary>
/// On the head camera: casts a ray along the view each frame and tells BikeControl on which side
/// the enemy rider looked at (or a part of it) rides. Both flags clear while the ray meets no rider.
/// </summary>
[System.Serializable]
public class CamRayCast : MonoBehaviour
{
	public bool look_right;
	public bool look_left;
	public float distance = 20;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		look_right = false;
		look_left = false;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, distance) && hit.collider.transform.root.tag.Equals("EnemyBike"))
		{
			if (hit.collider.transform.root.position.x > transform.position.x)
				look_right = true;
			else
				look_left = true;
		}
	}
}
