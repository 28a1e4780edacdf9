/*
 * Recycles a ring of road pieces. Once the main camera is 300 units past the current piece, the
 * index advances cyclically and the new current piece jumps forward by twice inc_.
 */
using UnityEngine;

[System.Serializable]
public class RoadInfinite : MonoBehaviour
{
	public GameObject[] road_ ;
	public Vector3 init_;
	public float next_pos;
    public int i = 1;
	public float inc_ = 1996;
	public GameObject cam_;
	public bool bool_;
	public virtual void Start ()
	{
		// Keeps the screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		cam_ = GameObject.FindGameObjectWithTag ("MainCamera");
        bool_ = false;
	}
	public virtual void Update ()
	{
	    if (cam_.transform.position.z > road_[i].transform.position.z + 300)
        {
            if (i >= road_.Length - 1)
                i = 0;
            else
                i++;
            // With the default inc_ of 1996, a piece moves 3992 units ahead.
            float zDistance = road_[i].transform.position.z + inc_ * 2;
            Vector3 temp = road_[i].transform.position;
            temp.z = zDistance;
            road_[i].transform.position = temp;
		
        }
    }		
		
}
