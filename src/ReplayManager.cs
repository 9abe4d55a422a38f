/*
 * Records the last moments of play in a ring buffer and plays them back as a slow-motion instant
 * replay. While capturing, each LateUpdate stamps the running capture time into timeStamps and has
 * every player's and the puck's ReplayStorage capture. Playback relies on their replayStates being
 * indexed the same way as timeStamps. StartReplay stops capture, rewinds 2.25 seconds and slows
 * time. LateUpdate then brackets the replay time between two stamped slots, interpolates every
 * body between them and replays the effects stored in the earlier slot. EndReplay restores play.
 */
using UnityEngine;

public class ReplayManager : MonoBehaviour {
    public bool replaying;
    public bool capturing;
    public int frameCaptureNumber;
    public int maxCaptureFrames;
    public float currentCaptureTime;
    public int frameReplayNumber;
    public float replayStartTime;
    public float currentReplayTime;
    public float[] timeStamps;
    public MusicManager musicManager;
    public GameObject instantReplayText;
    public GameObject faderObject;
    public float faderAlpha, targetFaderAlpha;

    private void Awake()
    {
        replaying = false;

        capturing = true;
        frameCaptureNumber = 0;
        // 150 slots at the 60 fps target set below hold about 2.5 seconds of play, which covers
        // the 2.25-second rewind in StartReplay.
        maxCaptureFrames = 150;
        currentCaptureTime = 0;
        frameReplayNumber = 0;
        replayStartTime = 0;
        currentReplayTime = 0;
        timeStamps = new float[maxCaptureFrames];
        Application.targetFrameRate = 60;
    }
	
	void LateUpdate()
    {
        instantReplayText.SetActive(replaying);
        faderObject.SetActive(replaying);

        if (replaying)
        {
            // The fader moves 7 alpha per game second, so a full fade takes about 0.14 game
            // seconds.
            faderAlpha = Mathf.MoveTowards(faderAlpha, targetFaderAlpha, Time.deltaTime * 7f);
            faderObject.GetComponent<Renderer>().material.color = new Color(0.0f,0.0f,0.0f,faderAlpha);
            currentReplayTime += Time.deltaTime;

            //find out which timestamps to play
            float closestTimestampA = 0;
            float closestTimestampB = 0;
            int closestTimestampIndexA = 0;
            int closestTimestampIndexB = 0;
            bool startState = false;
            // Checks every adjacent slot pair, with slot 149 paired with slot 0, for timeStamps[i]
            // <= replay time < timeStamps[next]. A pair where the stamps fall, as at the seam from
            // newest to oldest, can never match. If several pairs match, the last one found wins.
            for (int i = 0; i < maxCaptureFrames; ++i)
            {
                float tempA = timeStamps[i];
                int k;
                if (i + 1 < maxCaptureFrames)
                {
                    k = i + 1;
                }
                else
                {
                    k = i + 1 - maxCaptureFrames;
                }
                if (currentReplayTime >= tempA && currentReplayTime < timeStamps[k])
                {
                    startState = true;
                    closestTimestampA = tempA;
                    closestTimestampB = timeStamps[k];
                    closestTimestampIndexA = i;
                    closestTimestampIndexB = k;
                }
            }

            // No bracket means replay time has run past the newest stamp or lies before every
            // stamp, so the replay ends. For example, a replay started after only 1.5 seconds of
            // capture begins at -0.75 and ends on its first frame.
            if (!startState)
            {
                EndReplay();
            }
            else
            {
                for (int i = 0; i < Globals.gameManager.teams.Count; ++i)
                {
                    for (int k = 0; k < Globals.gameManager.teams[i].members.Count; k++)
                    {

                        ReplayState stateA = Globals.gameManager.teams[i].members[k].GetComponent<ReplayStorage>().replayStates[closestTimestampIndexA];
                        ReplayState stateB = Globals.gameManager.teams[i].members[k].GetComponent<ReplayStorage>().replayStates[closestTimestampIndexB];

                        // Lerp and Slerp clamp their factor to 0..1, so any factor outside that
                        // range from Map.map holds the body at one end of the bracket.
                        Globals.gameManager.teams[i].members[k].transform.position = Vector3.Lerp(stateA.position, stateB.position, Map.map(currentReplayTime, closestTimestampA, closestTimestampB, 0f, 1.1f));
                        Globals.gameManager.teams[i].members[k].transform.rotation = Quaternion.Slerp(Quaternion.Euler(0f, 0f, stateA.zRotation), Quaternion.Euler(0f, 0f, stateB.zRotation), Map.map(currentReplayTime, closestTimestampA, closestTimestampB, 0f, 1.1f));
						// Every member is forced alive and not fallen for playback. Whether it
						// shows is driven by stateA.alive, through its mesh, special colours, name
						// tag and fire particles.
						Globals.gameManager.teams[i].members[k].GetComponent<BallData>().alive = true;
						Globals.gameManager.teams[i].members[k].GetComponent<BallData>().fallen = false;
						Globals.gameManager.teams[i].members[k].GetComponent<BallData>().ballMesh.SetActive(stateA.alive);
						if (stateA.alive)
						{
							Globals.gameManager.teams[i].members[k].GetComponent<BallSpecialColors>().ActivateSpecialColors();
						}
						else
						{
							Globals.gameManager.teams[i].members[k].GetComponent<BallSpecialColors>().DeactivateSpecialColors();
						}
						Globals.gameManager.teams[i].members[k].GetComponent<BallNameTag>().nameTag.gameObject.SetActive(stateA.alive);
						Globals.gameManager.teams[i].members[k].GetComponent<BallData>().ballMesh.transform.localPosition = new Vector3(0f, 0f, 0.35f);
						Globals.gameManager.teams[i].members[k].GetComponent<BallFire>().SetParticlesActive(stateA.alive);

						// The same stateA is read on every rendered frame while its bracket holds,
						// so each one-shot event below is cleared after it fires.
						if (stateA.bumper != null)
						{							
							stateA.bumper.GetComponent<Bumper>().PlayBounceAnimation();
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.bumperSound, 1.5f, 0.75f, Random.Range(0.9f,1.05f));
							stateA.bumper = null;
						}
						if (stateA.boost != null)
						{
							GameObject boostedParticlesTemp = Instantiate(Globals.gameManager.particleManager.activateBoostParticlePrefab, stateA.boost.transform.position + new Vector3(0f, 0f, -0.1f), Quaternion.identity) as GameObject;
							Destroy(boostedParticlesTemp, 5f);
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.boostSound, 1.5f, 0.333f, Random.Range(0.95f,1f));
							stateA.boost = null;
						}

						if (stateA.spikes)
						{
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.splatSound, 2f, 0.75f, Random.Range(0.95f, 1.05f));
							// 45% of splats get a crowd reaction. Of those, 15% are an "aww"
							// (about 6.75% of all splats) and the rest a random "oooh" (about
							// 38.25%).
							if (Random.value < 0.45f)
							{
								float reactionValue = Random.value;
								if (reactionValue < 0.15f)
								{
									Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringAwwSound, 3f, 0.333f);
								}
								else
								{
									Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3f, 0.333f);
								}
							}
							stateA.spikes = false;						
						}

						if (stateA.shoot)
						{
							// The burst starts at the puck, moved a third of a unit against the
							// shooter's up direction and a third toward +z, and takes the
							// shooter's rotation.
							GameObject shootEffect = Instantiate(Globals.gameManager.particleManager.shootParticlesPrefab, Globals.gameManager.puck.transform.position - (Globals.gameManager.teams[i].members[k].transform.up / 3f) + (Vector3.forward / 3f), Globals.gameManager.teams[i].members[k].transform.rotation) as GameObject;
							Destroy(shootEffect, 5f);
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.shootSound, 2f, 0.75f, Random.Range(0.95f, 1.05f));							
							stateA.shoot = false;
						}
						if (stateA.shove)
						{
							GameObject thrustEffect = Instantiate(Globals.gameManager.particleManager.thrustParticlePrefab, Globals.gameManager.teams[i].members[k].transform.position, Globals.gameManager.teams[i].members[k].transform.rotation) as GameObject;
							thrustEffect.GetComponent<ThrustParticles>().player = Globals.gameManager.teams[i].members[k].gameObject;
							Destroy(thrustEffect, 3f);
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.thrustSound, 2f, 0.75f, Random.Range(0.925f, 1f));
							stateA.shove = false;
						}
						// The particles belong to the object in stateA.check, but they take this
						// player's rotation and sit half a unit along this player's up from that
						// object before 16 are emitted.
						if (stateA.check != null)
						{
							stateA.check.GetComponent<BallParticles>().checkParticles.transform.rotation = Globals.gameManager.teams[i].members[k].transform.rotation;
							stateA.check.GetComponent<BallParticles>().checkParticles.transform.position = stateA.check.transform.position + Globals.gameManager.teams[i].members[k].transform.up * 0.5f;
							stateA.check.GetComponent<BallParticles>().checkParticles.Emit(16);
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.thrustHitSound, 2f, 0.45f, Random.Range(0.9f, 1.05f));
							stateA.check = null;
						}

						if (stateA.ballFallDummy != null)
						{
							Globals.gameManager.ballFallDummyManager.CreateDummy(stateA.ballFallDummy);
							stateA.ballFallDummy = null;
						}


                    }
                }

                //we did the players...now time for the puck
                ReplayState stateA_puck = Globals.gameManager.puck.GetComponent<ReplayStorage>().replayStates[closestTimestampIndexA];
                ReplayState stateB_puck = Globals.gameManager.puck.GetComponent<ReplayStorage>().replayStates[closestTimestampIndexB];

                Globals.gameManager.puck.transform.position = Vector3.Lerp(stateA_puck.position, stateB_puck.position, Map.map(currentReplayTime, closestTimestampA, closestTimestampB, 0f, 1.1f));
                Globals.gameManager.puck.transform.rotation = Quaternion.Slerp(Quaternion.Euler(0f,0f,stateA_puck.zRotation), Quaternion.Euler(0f, 0f, stateB_puck.zRotation), Map.map(currentReplayTime, closestTimestampA, closestTimestampB, 0f, 1.1f));

                // Zeroing the Rigidbody2D velocity each frame keeps physics from carrying the puck
                // away from the interpolated position.
                Globals.gameManager.puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                if (stateA_puck.bumper != null)
                {
                    stateA_puck.bumper.GetComponent<Bumper>().PlayBounceAnimation();
                    Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.bumperSound, 1.5f, 0.5f, Random.Range(0.9f, 1.05f));
                    stateA_puck.bumper = null;
                }

            }

            // Pressing B on any controller index 0 to 7, or Escape on the keyboard, skips the
            // replay: the screen fades to black and EndReplay runs 0.18 seconds later. Invoke
            // counts scaled time, so at timeScale 0.3 that is about 0.6 real seconds.
            for (int i = 1; i <= 8; ++i)
            {
				if (InputSurrogate.Instance.GetButtonDown(i-1,ControlButtons.B))
                {
                    FadeOut();
                    Invoke("EndReplay", 0.18f);
                }
            }

            if(Input.GetKeyDown(KeyCode.Escape))
            {
                FadeOut();
                Invoke("EndReplay", 0.18f);
            }
        }

        // StartReplay and EndReplay switch capturing and replaying together. Time here is scaled
        // game time.
        if (capturing)
        {
            currentCaptureTime += Time.deltaTime;

            timeStamps[frameCaptureNumber] = currentCaptureTime;

            for (int i = 0; i < Globals.gameManager.teams.Count; ++i)
            {
                for (int k = 0; k < Globals.gameManager.teams[i].members.Count; ++k)
                {
                    Globals.gameManager.teams[i].members[k].GetComponent<ReplayStorage>().CaptureReplay();
                }
            }

            //and we do it for the puck, too!
            Globals.gameManager.puck.GetComponent<ReplayStorage>().CaptureReplay();

            // After slot 149 the index wraps to 0, so the newest frame overwrites the oldest.
            frameCaptureNumber++;
            if (frameCaptureNumber >= maxCaptureFrames)
            {
                frameCaptureNumber = 0;
            }
        }
    }

    /// <summary>
    /// Starts a fade to black. At match end the music also fades at 7 per second, which silences it
    /// from 0.25 in about 0.04 seconds.
    /// </summary>
    public void FadeOut()
    {
        if (Globals.gameManager.matchOver)
        {
            musicManager.FadeOutMusic(7f);
        }
        targetFaderAlpha = 1f;
    }

    /// <summary>
    /// Replay time starts 2.25 capture seconds before the latest stamp and runs at 0.3 speed, so
    /// the clip lasts about 7.5 real seconds. The fader starts black and clears. The FadeOut
    /// scheduled at 2.08 game seconds, plus about 0.14 seconds of fade, darkens the screen just
    /// before replay time reaches the newest stamp at 2.25 and EndReplay runs.
    /// </summary>
    public void StartReplay()
    {        
        replaying = true;
        capturing = false;
        currentReplayTime = (currentCaptureTime-2.25f);
        Time.timeScale = 0.3f;
        foreach (TeamData team in Globals.gameManager.teams)
        {
            team.goalText.SetActive(false);
        }
        Globals.gameManager.disrespectText.SetActive(false);
        foreach (Transform child in Globals.gameManager.bloodSplatterManager.transform)
        {
            Destroy(child.gameObject);
        }
        Globals.gameManager.ballFallDummyManager.ClearAllDummies();
        faderAlpha = 1f;        
        targetFaderAlpha = 0.0f;
        Invoke("FadeOut", 2.08f);
    }

    /// <summary>
    /// Cancelling pending EndReplay invokes first keeps a skip request from running this a second
    /// time. Capture restarts at slot 0 with time 0, writing over the old stamps, and then the
    /// match ends or the field resets, depending on matchOver.
    /// </summary>
    public void EndReplay()
    {
        CancelInvoke("EndReplay");
        capturing = true;
        replaying = false;
        frameCaptureNumber = 0;
        currentCaptureTime = 0;

        for (var i = 0; i < Globals.gameManager.teams.Count; ++i)
        {
            for (var k = 0; k < Globals.gameManager.teams[i].members.Count; k++)
            {
                Globals.gameManager.teams[i].members[k].GetComponent<BallNameTag>().nameTag.gameObject.SetActive(true);
            }
        }
        Globals.gameManager.ballFallDummyManager.ClearAllDummies();
        Time.timeScale = 1.0f;
        if (Globals.gameManager.matchOver)
        {
            Globals.gameManager.EndMatch();
        }
        else
        {
            Globals.gameManager.ResetField(false);
        }
    }
}
