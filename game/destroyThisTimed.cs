/*
 * Destroys its game object destroyTime seconds after Start, five by default.
 */
using UnityEngine;

[System.Serializable]
public class destroyThisTimed : MonoBehaviour 
{
	public float destroyTime = 5 ;

	public virtual void Start()
	{
		Object.Destroy(gameObject,destroyTime);
	}
    public virtual void Update()
    {
        
    }
}
