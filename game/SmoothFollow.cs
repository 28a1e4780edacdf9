/*
 * Chase camera that trails a target from behind. Each LateUpdate eases its yaw, height and
 * distance toward the wanted values, places itself behind the target along the eased yaw, then
 * looks at the target and tilts 10 degrees upward. The mode preference picks the variant: values 1
 * and 2 aim at the target itself, and any other value aims x_angle units above it.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
[System.Serializable]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// The damping values are per-second rates fed into Lerp. distance eases toward distance_set at
	/// the rate distanceDamping.
	/// </summary>
	public float distance= 10f; public float distance_set; public float distanceDamping; public float height= 5f; public float heightDamping= 2f; public float rotationDamping= 3f;
	public float x_angle ;
	public virtual void Start ()
	{}
	public virtual void SetTarget (Transform obj)
	{ target = obj; }

	public virtual void LateUpdate ()
	{
		if(PlayerPrefs.GetInt("mode")==1||PlayerPrefs.GetInt("mode")==2)
			LateUpdateVR();
		else
			LateUpdateNonVR();
	}
	public virtual void LateUpdateNonVR ()
	{
		if (!target)
			return;
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;	
		// LerpAngle takes the short way round, so easing from 350 to 10 degrees passes through 0,
		// not 180.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);  	
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);		
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		// distance is overwritten every frame, so its inspector value is only the starting point
		// before it eases to distance_set.
		distance = Mathf.Lerp(distance,distance_set,distanceDamping * Time.deltaTime);
		transform.position = target.position;
		// The offset is horizontal because the rotation is yaw only; height is applied separately
		// on the next line.
		transform.position -= currentRotation * Vector3.forward * distance;	
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		transform.LookAt (new Vector3(target.position.x,target.position.y+x_angle,target.position.z)); 
		transform.eulerAngles = new Vector3(transform.eulerAngles.x - 10,transform.eulerAngles.y,transform.eulerAngles.z);
	}
	public virtual void LateUpdateVR ()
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
		
		distance = Mathf.Lerp(distance,distance_set,distanceDamping * Time.deltaTime);
		transform.position = target.position ;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		transform.LookAt (target);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x-10,transform.eulerAngles.y,transform.eulerAngles.z);
		
	}
}
