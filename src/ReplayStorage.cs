/*
 * Keeps an object's replay frames in a ring buffer sized by the replay manager's maxCaptureFrames.
 * Each ReplayState holds a captured position, z rotation, timestamp and alive flag, plus event
 * slots that start empty. CaptureReplay fills the slot at the manager's frameCaptureNumber and
 * clears the events of the slot after it, wrapping to 0 at the end.
 */
using UnityEngine;

[System.Serializable]
public class BloodSplatterSnapshot{
    public Vector3 position;
    public Color bloodColor;
    
    public BloodSplatterSnapshot(Vector3 position_,Color bloodColor_){
	    position = position_;
	    bloodColor = bloodColor_;
    }
}

[System.Serializable]
public class ReplayState{
    public Vector3 position;
    public float zRotation;
    public float timeStamp;
    public bool alive;
    public Bumper bumper;
    public Boost boost;
    public bool spikes;
    public bool shoot;
    public bool shove;
    public BallData check;
    public BallFallDummySnapshot ballFallDummy;
    public BloodSplatterSnapshot bloodSplatterSnapshot;
    
    /// <summary>
    /// Only position, rotation, time and alive are given here; every event slot starts empty.
    /// </summary>
    public ReplayState(Vector3 position_,float zRotation_,float timeStamp_,bool alive_){
	    position = position_;
	    zRotation = zRotation_;
	    timeStamp = timeStamp_;
	    alive = alive_;
	    
	    
	    
	    bumper = null;
	    boost = null;
	    spikes = false;
	    shoot = false;
	    shove = false;
	    check = null;
	    ballFallDummy = null;
	    bloodSplatterSnapshot = null;
    }
}

public class ReplayStorage : MonoBehaviour {
    public ReplayState[] replayStates;
    
    void Start(){
        // Every slot is created up front, so capturing only overwrites fields and allocates
        // nothing.
        replayStates = new ReplayState[Globals.gameManager.replayManager.maxCaptureFrames];
        for(int i=0; i<Globals.gameManager.replayManager.maxCaptureFrames; i++){
            replayStates[i] = new ReplayState(Vector3.zero,0,0,false);
        }
    }
    
    public void CaptureReplay(){
        // An inactive object leaves the slot's earlier data in place and does not clear the next
        // slot.
        if(!gameObject.activeInHierarchy){
            return;
        }

        replayStates[Globals.gameManager.replayManager.frameCaptureNumber].position = transform.position;
        replayStates[Globals.gameManager.replayManager.frameCaptureNumber].zRotation = transform.eulerAngles.z;
        replayStates[Globals.gameManager.replayManager.frameCaptureNumber].timeStamp = Globals.gameManager.replayManager.currentCaptureTime;
        
        if(GetComponent<BallData>()){
            // A ball counts as alive only if it is alive and has not fallen; objects without
            // BallData always count as alive.
            replayStates[Globals.gameManager.replayManager.frameCaptureNumber].alive = (GetComponent<BallData>().alive && !GetComponent<BallData>().fallen) ? true : false;
        }else{
            replayStates[Globals.gameManager.replayManager.frameCaptureNumber].alive = true;
        }
        
        // The index wraps around; for example, with 300 frames, the slot after 299 is 0.
        int next = Globals.gameManager.replayManager.frameCaptureNumber + 1;
        if(next >= Globals.gameManager.replayManager.maxCaptureFrames){
            next -= Globals.gameManager.replayManager.maxCaptureFrames;
        }
        
        // Clearing the next slot ahead of time lets events for the coming frame be written before
        // it is captured.
        replayStates[next].bumper = null;
        replayStates[next].boost = null;
        replayStates[next].spikes = false;
        replayStates[next].shoot = false;
        replayStates[next].shove = false;
        replayStates[next].check = null;
        replayStates[next].ballFallDummy = null;
        replayStates[next].bloodSplatterSnapshot = null;
    }
}
