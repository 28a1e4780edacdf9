/*
 * Holds two engine audio clips; its update methods do nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class BikeSound : MonoBehaviour
{
	public AudioClip eng_start;
	
	public AudioClip eng_drive;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
