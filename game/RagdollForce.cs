/*
 * Drives the rigidbody forward along world z at a speed that starts at 20 on enable and eases
 * toward zero each frame.
 */
using UnityEngine;

[System.Serializable]
public class RagdollForce : MonoBehaviour
{
	public float force;
	public Vector3 velocity_;
	GameObject player_;

    public virtual void Awake()
    {
        force = 20;
    }
    public virtual void OnEnable()
    {
        force = 20;

    }
    public virtual void Update ()
	{
        force = Mathf.Lerp(force, 0, Time.deltaTime);
		gameObject.transform.GetComponent<Rigidbody> ().velocity = Vector3.forward * force;

	}
}
