using UnityEngine;

public class BackScreen : MonoBehaviour {
	public GameObject currentScreen;
	public GameObject previousScreen;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Unity reports the Android back button as Escape, so both keys trigger this.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			showBackScreen();
		}
	}
	
	public void showBackScreen()
	{
		//disable currentScreen display, show previous screen display
		currentScreen.SetActive(false);
		// Runs second, so one object in both fields stays shown.
		previousScreen.SetActive(true);
	}
}
