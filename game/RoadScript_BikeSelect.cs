/*
 * Scrolls the road toward negative x on the bike selection view. When piece i reaches x 0.02 or
 * less, i advances cyclically and that piece is put back at x 124.
 */
using UnityEngine;

[System.Serializable]
public class RoadScript_BikeSelect : MonoBehaviour
{
	public float speed;
	public GameObject[] road_;
	private float min_point ;
	private float max_point ;
	public int i = 1 ;
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		// Only road_[0] and road_[1] are moved, whatever the array length.
		if(road_[i].transform.position.x > 0.02f)
		{
			float newX = road_[0].transform.position.x - Time.deltaTime * speed ;
			Vector3 temp = road_[0].transform.position ;
			temp.x= newX ;
			road_[0].transform.position = temp;
			
			float newX1 = road_[1].transform.position.x - Time.deltaTime * speed;
			Vector3 temp1= road_[1].transform.position;
			temp1.x= newX1;
			road_[1].transform.position = temp1;
			
		}
		else
		{
			if (i >= road_.Length - 1)
				i = 0;
			else
				i++;
			Vector3 temp = road_[i].transform.position;
			temp.x= 124 ;
			road_[i].transform.position = temp;

		}
       
    }

}
