// Stand-ins for the outside services that the scripts reach by SendMessage: the ad and analytics
// service (the persistent "Ads" object) and the billing service (the persistent "PurchaseHandler"
// object). They show no ad and sell nothing: each call is logged and kept for the host to read.
using System.Collections.Generic;
using UnityEngine;

public class Ads : MonoBehaviour
{
	public List<string> calls = new List<string>();

	void Record(string call)
	{
		calls.Add(call);
		Debug.Log("Ads: " + call);
	}

	public void ShowBanner() { Record("ShowBanner"); }
	public void HideAdmobbanner() { Record("HideAdmobbanner"); }
	public void ShowNativeAd() { Record("ShowNativeAd"); }
	public void HideNativeAd() { Record("HideNativeAd"); }
	public void InterstitialAD() { Record("InterstitialAD"); }
	public void AdmobInterstital_Loading() { Record("AdmobInterstital_Loading"); }
	public void LogScreen(string screen) { Record("LogScreen " + screen); }
	public void LogEvent(string name) { Record("LogEvent " + name); }
}

/// <summary>Answers unpaid: it grants nothing, unless a test has made it answer paid.</summary>
public class PurchaseHandler : MonoBehaviour
{
	public const string RemoveAdsItem = "remove_ads";
	bool paid;

	/// <summary>For tests only: from now on, purchases are answered paid.</summary>
	public void AnswerPaidInTest() { paid = true; }

	public void Purchase(string item)
	{
		if (!paid)
		{
			Debug.Log("PurchaseHandler: " + item + " refused, not paid");
			return;
		}
		Debug.Log("PurchaseHandler: " + item + " paid");
		if (item == RemoveAdsItem) PlayerPrefs.SetInt("removeAds", 1);
	}
}
