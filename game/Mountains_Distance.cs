/*
 * Keeps this object a fixed distance along z from the bike chosen by the Bike_Num preference,
 * leaving its x and y unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Mountains_Distance : MonoBehaviour
{
	public GameObject player;
	public float distance ;
	public GameControl gameControl;

	public virtual void Start ()
	{ player = gameControl.bikes_[PlayerPrefs.GetInt("Bike_Num",0)];}

	public virtual void Update ()
	{
		float zDistance = player.transform.position.z + distance;
		Vector3 temp= gameObject.transform.position;
		temp.z= zDistance;
		gameObject.transform.position = temp;
	}
	

}
