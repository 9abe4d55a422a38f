/*
 * Kills and respawns any ball that hits the spikes. Each hit brings a splat, a chance of crowd
 * reaction, a rumble and a spikes mark in the ball's replay state. A loose puck that touches the
 * spikes is pushed away. Nothing happens during replays. With randomRotation on, each spike object
 * gets a random orientation when it wakes.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{
	public bool randomRotation = true;

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Skipping replays stops playback from killing balls or writing replay states.
		if(Globals.gameManager.replayManager.replaying)
			return;

		// Ball floor collision
		if(collision.gameObject.GetComponent<BallData>())
		{
			Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.splatSound, 2f, 0.75f, Random.Range(0.95f, 1.05f), true);

			// Cheering
			if(Random.value < 0.45f)
			{
				// Once the 45% roll passes, 15% of those hits play the aww and the rest a random
				// ooh, so about 6.75% of all hits give aww and 38.25% give ooh.
				float cheerType = Random.value;

				// Aww
				if(cheerType < 0.15f)
				{
					Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringAwwSound, 3f, 0.333f);
				}

				// Ooh
				else
				{
					Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3f, 0.333f);
				}
			}
		
			collision.gameObject.GetComponent<BallDeathRespawn>().Kill(true);
			collision.gameObject.GetComponent<BallDeathRespawn>().StartRespawn();
			// Each spike kill raises the crowd's action level by 0.125.
			Globals.gameManager.cheeringManager.actionLevel += 0.125f;

			// Flags the ball's replay state at the current capture frame as a spike hit.
			collision.gameObject.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].spikes = true;
			collision.gameObject.GetComponent<BallVibrator>().presetVibrate(rumblePreset.Spike);
		}

		// Puck floor collision
		// If the puck is loose, we push it away
		if(collision.gameObject.GetComponent<Puck>() && collision.gameObject.GetComponent<Puck>().carryer == null)
		{
			// Applies a fixed force of 10 along the line from the spike's centre to the puck.
			collision.gameObject.GetComponent<Rigidbody2D>().AddForce((collision.gameObject.transform.position - transform.position).normalized * 10f);
		}
	}

	// Set random rotation
	void Awake()
	{
		if(randomRotation)
		{
			// The int overload of Random.Range gives whole degrees from 0 to 359 on each axis.
			transform.rotation = Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
		}
	}
}
