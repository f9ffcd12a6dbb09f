/*
 * Unity component with two private handlers: one sets the attached AudioSource volume from a
 * string and plays it, the other tints the material yellow.
 */
using System;
using UnityEngine;

public class CallbackExample : MonoBehaviour
{
	private void PlaySound(String volume)
	{
		Debug.Log ("called back");
		GetComponent<AudioSource>().volume = float.Parse(volume);
		GetComponent<AudioSource>().Play();
	}

	private void ChangeToYellow()
	{
		renderer.material.color = Color.yellow;
	}
}
