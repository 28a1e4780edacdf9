/*
 * Parks an object once it falls more than distance behind the player in z. It sets readyToDeploy,
 * which other scripts check to skip the object until they clear the flag.
 */
using UnityEngine;

[System.Serializable]
public class PooledObject : MonoBehaviour
{
    
    public GameObject player;
    public float distance; 
    public GameControl gameControl; 
    public bool readyToDeploy;

    public virtual void Start ()
    {
	gameControl = (GameControl)GameObject.FindWithTag("GameController").GetComponent("GameControl"); 
      	// The player is the bike in GameControl.bikes_ chosen by the Bike_Num preference.
      	player = gameControl.bikes_[PlayerPrefs.GetInt("Bike_Num", 0)];
    }
    
    public virtual void Update ()
    {
        if (player != null)
            if (this.gameObject.transform.position.z < player.transform.position.z - distance)
               	DestroyPoint();
    }
    
    public virtual void DestroyPoint()
    {
	if (!readyToDeploy)
        {
		readyToDeploy = true;

		if (this.gameObject.GetComponent("Rigidbody"))
		{
			this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}

		// The object is moved far behind the player and made kinematic, so it stays put while
		// parked.
		this.gameObject.transform.position = new Vector3(200, 100, player.transform.position.z - 500);
	}
    }  
}
