/*
 * Plays the attached audio source whenever a collider on the obstacles layer enters this object's
 * trigger.
 */
using UnityEngine;
using Altevel;

public class PlayerNearMiss : MonoBehaviour 
{
	private AudioSource breakAudio;
	
	private AudioSource BreakAudio
	{
		get { return MonoExt.GetComponent(this, ref breakAudio); }
	}
	
	public void OnTriggerEnter2D(Collider2D collision)
    {
		if(collision.gameObject.layer == Globals.ObstaclesLayerID){
			BreakAudio.Play();
		}
	}
}
