/*
 * A Unity component whose Start and Update bodies are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class GameEventSoundScript : MonoBehaviour 
{
    public GameEventSoundScript() { }
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
