/*
 * Chase camera that always aims at the target itself, with no mode switch. Start takes the target
 * from the bike chosen by the Bike_Num preference.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
[System.Serializable]
public class SmoothFollow_Cam2 : MonoBehaviour
{
	
	public Transform target;
	public float distance= 10f;
	public float distance_set;
	public float distanceDamping;
	public float height= 5f;
	public float heightDamping= 2f;
	public float rotationDamping= 3f;
	public GameControl game_control;
	public virtual void Start ()
	{
		// Bike_Num indexes bikes_ directly. SetTarget can replace the target later.
		target = game_control.bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform;

	}
	
	
	public virtual void SetTarget (Transform obj)
	{
		target = obj;
	}

	public virtual void LateUpdate ()
	{
		
		if (!target)
			return;
		
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// With distanceDamping at 0, distance never changes from its starting value.
		distance = Mathf.Lerp(distance,distance_set,distanceDamping * Time.deltaTime);
		transform.position = target.position ;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// LookAt followed by subtracting 10 from the pitch leaves the camera aimed slightly above
		// the target.
		transform.LookAt (target);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x-10,transform.eulerAngles.y,transform.eulerAngles.z);
		
	}

}
