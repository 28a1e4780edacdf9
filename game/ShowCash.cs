using UnityEngine;

/// <summary>
/// A cash pop-up: BikeControl.CashHandle sends it PlayAnimation, and it shows its display for
/// show_time seconds.
/// </summary>
[System.Serializable]
public class ShowCash : MonoBehaviour
{
	public GameObject display;
	public float show_time = 1;
	private float timer;

	public virtual void Start()
	{
		display.SetActive(false);
	}

	public virtual void PlayAnimation()
	{
		display.SetActive(true);
		timer = show_time;
	}

	public virtual void Update()
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
				display.SetActive(false);
		}
	}
}
