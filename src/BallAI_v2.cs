/*
 * Runs a computer-controlled ball player in a two-team puck game through three stages. Update adds
 * frame time to a ticker; each time it passes aiTickerLength (0.25 s), Evaluate picks an AIState
 * from who holds the puck, goal-zone geometry and the skill settings. Decide then turns that state
 * into a pathfindingTarget and a targetZRotation, sometimes charging or shooting, and asks the
 * pathfinding manager for a path. Act runs every frame, steering through BallInput straight at the
 * target or along path nodes, easing rotation and firing shoves. Start must run first because it
 * fills the rosters, goals, layer masks and timers that all three stages read.
 */
using UnityEngine;

public class BallAI_v2 : MonoBehaviour {
	
	/// <summary>
	/// Each value selects one branch in Decide that sets the movement target and facing; Act also
	/// zeroes input for LiterallyNothing.
	/// </summary>
	public enum AIState {
		Goalie,
		LooseGoalie,
		GoalieClearing,
		ChasingPlayer,
		ChasingPuck,
		OffenseApproaching,
		OffenseRedZone,
		OffenseSupport,
		OffenseAssault,
		SlamDunking,
		Passing,
		Disrespecting,
		JamUp,
		RunAwayFromPuck,
		LiterallyNothing
	}
	
	/// <summary>
	/// Rewritten on every AI tick by Evaluate, but JammedUp reads the previous value first, so
	/// JamUp can only follow ChasingPuck or ChasingPlayer.
	/// </summary>
	public AIState currentState;
	
	/// <summary>
	/// Passed to Map.map over 0..2 onto 70..0 to size the aim wobble in OffenseRedZone.
	/// </summary>
	[Range(0,2)]
	public int skill_shooting = 2;
	
	/// <summary>
	/// Sets shoveDelay in Start (0 gives 2 s, 1 gives 0.6 s, 2 gives 0.05 s), must be above 0 for
	/// intercept prediction in ChasingPlayer, and must be 2 for OffenseAssault.
	/// </summary>
	[Range(0,2)]
	public int skill_aggression = 2;
	
	/// <summary>
	/// At 0 the ball never predicts intercepts; at 1 a predicted point clipped by a wall is pulled
	/// halfway back toward the target.
	/// </summary>
	[Range(0,2)]
	public int skill_agility = 2;
	
	/// <summary>
	/// In most Evaluate branches 0 keeps the ball out of goal duty, 1 allows only LooseGoalie, and
	/// 2 allows the tight Goalie state.
	/// </summary>
	[Range(0,2)]
	public int skill_goaltending = 2;
	
	/// <summary>
	/// Sampled with time-based inputs to add smooth jitter to targets, facing and stick input.
	/// </summary>
	public Perlin perlin;
	
	//For moving around
	public PathfindingPath pathfindingPath;
	
	//Layers
	public int playerMask;
	/// <summary>
	/// Wall, Spike and Forcefield layers, used to clip predicted intercept points.
	/// </summary>
	public int wallLayerMask;
	/// <summary>
	/// Same as wallLayerMask plus Player, so line-of-sight tests are blocked by balls too.
	/// </summary>
	public int wallsPlayersLayerMask;
	/// <summary>
	/// Set in Start to one obstruction layer, chosen by whether this ball is on teams[0].
	/// </summary>
	public int pathBlockingMask;
	/// <summary>
	/// Walls plus ShortcutBlocker; Act uses it to decide whether the straight line to a target or
	/// node is open.
	/// </summary>
	public int pathShortcutMask;
	
	/// <summary>
	/// Degrees about z; the -90 applied in Decide makes transform.up point along the chosen
	/// direction. Act eases currentZRotation toward it.
	/// </summary>
	public float targetZRotation;
	public float currentZRotation;
	
	/// <summary>
	/// Starts at a random value in Start so balls on the same team do not all think on the same
	/// frame.
	/// </summary>
	public float aiTicker;
	public float aiTickerLength; //This is how often the AI will evaluate/Decide
	
	public Puck puck;
	public TeamData team;
	public GameObject teamGoal;
	public GameObject opponentGoal;
	
	//These are for defense
	public float redZoneDistance;
	public float goalAreaDistance;
	/// <summary>
	/// True when the team has exactly one member, which changes the goalie and chase choices in
	/// Evaluate.
	/// </summary>
	public bool iAmAOneManArmy;
	/// <summary>
	/// Taken from each goal's z euler angle in Start and used by GoalieZoneDistance to find the
	/// field side.
	/// </summary>
	public float teamGoalAngle;
	public float opponentGoalAngle;
	/// <summary>
	/// Cached by FindOffensiveGoalie and keeps its last value between calls; Act also shoves this
	/// ball when it is in front.
	/// </summary>
	public GameObject offensiveGoalie; //This will be some opponent who is closest to their own goal. This is used for offense assaulting
	
	//For deciding
	public Vector3 pathfindingTarget;
	public float shoveTimer;
	public float shoveDelay;
	/// <summary>
	/// Grows while the round is over and is zeroed otherwise; Disrespecting charges only while it
	/// is below disrespectLength (0.75 s).
	/// </summary>
	public float disrespectTimer;
	public float disrespectLength;
	public GameObject disrespectTarget;
	/// <summary>
	/// Incremented every frame in Update and zeroed by JammedUp when the ball is 3 or more units
	/// from the puck or carries it.
	/// </summary>
	public float jamUpTimer;
	/// <summary>
	/// Pairs a candidate receiver with its path length to the opponent goal so FindOpenTeammate can
	/// rank them.
	/// </summary>
	public struct OpenTeammate {
		public float distanceToOpponentGoal;
		public BallData ballData;
	}
	
	
	
	
	//Access these to get data about the circumstances of the Ball
	public BallData[] teammates;
	public BallData[] opponents;
	public Goal[] teamGoalSquares;
	public Goal[] opponentGoalSquares;
	
	
	
	//Evaluation
	public BallData openTeammate;
	
	/// <summary>
	/// Uses Manhattan distance and strict &lt;, so ties count as closest and two equidistant
	/// teammates both return true. Self is skipped by comparing BallData components.
	/// </summary>
	public bool ClosestToTeamGoal () {
		float selfDist = ManhattanDistance(transform.position,teamGoal.transform.position);
		for(int i=0;i<teammates.Length;i++) {
			if(teammates[i]!=GetComponent<BallData>()) {
				if(ManhattanDistance(teammates[i].transform.position,teamGoal.transform.position) < selfDist) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Returns the 2D distance from the goal when the object is on the field side of the goal line,
	/// otherwise -1. At angle 0 the field side is +x; at 180 it is -x. For other angles the goal
	/// line through the goal has slope tan(angle-90); above it counts for angles under 180 and
	/// below it for angles over 180. For example, at angle 90 the slope is 0, so the line is y =
	/// goal.y and any object higher up gets a distance. An object exactly on the line gives -1, and
	/// callers also test &gt; 0.
	/// </summary>
	public float GoalieZoneDistance(Vector3 goalPosition, float goalAngle, Vector3 objectPosition) {
		if(goalAngle == 0) {
			if(objectPosition.x-goalPosition.x > 0) {
				return Vector2.Distance(goalPosition,objectPosition);
			}
			return -1;
		}
		if(goalAngle == 180f) {
			if(objectPosition.x-goalPosition.x < 0) {
				return Vector2.Distance(goalPosition,objectPosition);
			}
			return -1;
		}
		float m = Mathf.Tan((goalAngle-90f)*Mathf.Deg2Rad);
		float b = FindB(goalPosition,m);
		float checkValue = SlopeIntercept(m,objectPosition.x,b);
		if(objectPosition.y > checkValue) {
			if(goalAngle < 180) {
				return Vector2.Distance(goalPosition,objectPosition);
			}
			return -1;
		}
		else if(objectPosition.y < checkValue) {
			if(goalAngle > 180) {
				return Vector2.Distance(goalPosition,objectPosition);
			}
			return -1;
		}
		return -1;
	}
	
	/// <summary>
	/// False when any opponent is less than this ball's own distance to the goal plus 1 unit from
	/// it; for example, if this ball is 8 units away, an opponent at 8.5 blocks. No opponents gives
	/// true.
	/// </summary>
	public bool OpponentGoalAreaClear () {
		for(int i=0;i<opponents.Length;i++) {
			if(Vector2.Distance(opponents[i].transform.position,opponentGoal.transform.position) < Vector2.Distance(transform.position,opponentGoal.transform.position)+1f) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// True only when the puck is on the field side of the own goal and within goalAreaDistance of
	/// it.
	/// </summary>
	public bool PuckInTeamGoalArea () {
		float dist = GoalieZoneDistance(teamGoal.transform.position,teamGoalAngle,puck.transform.position);
	 	if(dist < goalAreaDistance && dist > 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Checks both teams with plain distance; ties count as closest.
	/// </summary>
	public bool ClosestToPuck () {
		float selfDist = Vector2.Distance(transform.position,puck.transform.position);
		
		for(int i=0;i<opponents.Length;i++) {
			if(Vector2.Distance(opponents[i].transform.position,puck.transform.position) < selfDist) {
				return false;
			}
		}
		for(int i=0;i<teammates.Length;i++) {
			if(teammates[i]!=GetComponent<BallData>()) {
				if(Vector2.Distance(teammates[i].transform.position,puck.transform.position) < selfDist) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Like ClosestToPuck but ignores opponents; ties count as closest.
	/// </summary>
	public bool ClosestTeammateToPuck () {
		float selfDist = Vector2.Distance(transform.position,puck.transform.position);
		for(int i=0;i<teammates.Length;i++) {
			if(teammates[i]!=GetComponent<BallData>()) {
				if(Vector2.Distance(teammates[i].transform.position,puck.transform.position) < selfDist) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Strict &gt;, so ties and a one-member team return true. Evaluate uses this to send the
	/// farthest ball to guard when the puck is loose.
	/// </summary>
	public bool FarthestTeammateFromPuck () {
		float selfDist = Vector2.Distance(transform.position,puck.transform.position);
		for(int i=0;i<teammates.Length;i++) {
			if(teammates[i]!=GetComponent<BallData>()) {
				if(Vector2.Distance(teammates[i].transform.position,puck.transform.position) > selfDist) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Applies only in the chase states and returns before touching the timer otherwise, so time
	/// spent in other states still counts. It fires when the ball is within 3 units of a puck it
	/// does not carry and jamUpTimer has passed 2.5 s.
	/// </summary>
	public bool JammedUp () {
		if(currentState != AIState.ChasingPuck && currentState != AIState.ChasingPlayer) {
			return false;
		}
		if(puck.carryer != gameObject) {
			float dist = Vector2.Distance(transform.position,puck.transform.position);
			if(dist < 3) {
				if(jamUpTimer > 2.5f) {
					return true;
				}
			}
			else {
				jamUpTimer = 0f;
			}
		}
		else {
			jamUpTimer = 0;
		}
		return false;
	}
	
	/// <summary>
	/// Picks the opponent with the smallest Manhattan distance to the opponent goal, stores it in
	/// offensiveGoalie and returns it; with no opponents it stores and returns null.
	/// </summary>
	public GameObject FindOffensiveGoalie () {
		if(opponents.Length == 0) {
			offensiveGoalie = null;
			return offensiveGoalie;
		}
		float lowestDist = Mathf.Infinity;
		for(int i=0;i<opponents.Length;i++) {
			float dist = ManhattanDistance(opponents[i].transform.position,opponentGoal.transform.position);
			if(dist < lowestDist) {
				lowestDist = dist;
				offensiveGoalie = opponents[i].gameObject;
			}
		}
		return offensiveGoalie;
	}
	
	/// <summary>
	/// Manhattan distance; returns null when there are no opponents.
	/// </summary>
	public GameObject FindClosestOpponent () {
		float lowestDist = Mathf.Infinity;
		GameObject closestGuy = null;
		for(int i=0;i<opponents.Length;i++) {
			float dist = ManhattanDistance(opponents[i].transform.position,transform.position);
			if(dist < lowestDist) {
				lowestDist = dist;
				closestGuy = opponents[i].gameObject;
			}
		}
		return closestGuy;
	}
	
	/// <summary>
	/// Plain distance; returns Infinity when there are no opponents.
	/// </summary>
	public float DistanceToClosestOpponent () {
		float lowestDist = Mathf.Infinity;
		for(int i=0;i<opponents.Length;i++) {
			float dist = Vector2.Distance(opponents[i].transform.position,transform.position);
			if(dist < lowestDist) {
				lowestDist = dist;
			}
		}
		return lowestDist;
	}
	
	/// <summary>
	/// Filters teammates, then returns the one with the shortest path to the opponent goal, keeping
	/// the first on ties, or null if none pass. A teammate is rejected when its BallDanger is above
	/// 0.5, when it is more than 25 Manhattan units away, when it is within 10 of the own goal, or
	/// when the line to it hits a wall or an opposing ball.
	/// </summary>
	public BallData FindOpenTeammate () {
		System.Collections.Generic.List<OpenTeammate> openTeammates = new System.Collections.Generic.List<OpenTeammate>();
		for(int i=0;i<teammates.Length;i++) {
			bool validOpenTeammate = true;
			if(teammates[i].GetComponent<BallDanger>().currentDanger > .5f) {
				validOpenTeammate = false;
			}
			else if(ManhattanDistance(teammates[i].transform.position,transform.position) > 25) {
				validOpenTeammate = false;
			}
			else if(ManhattanDistance(teammates[i].transform.position,teamGoal.transform.position) < 10) {
				validOpenTeammate = false;
			}
			else {
				// Hits without BallData are wall, spike or forcefield colliders and reject the
				// teammate; teammates along the line do not.
				RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position,teammates[i].transform.position,wallsPlayersLayerMask);
				if(hits!=null) {
					if(hits.Length > 0) {
						for(int j=0;j<hits.Length;j++) {
							if(hits[j].transform.GetComponent<BallData>()) {
								if(hits[j].transform.GetComponent<BallData>().team != team) {
									validOpenTeammate = false;
								}
							}
							else {
								validOpenTeammate = false;
							}
						}
					}
				}
			}
			if(validOpenTeammate) {
				OpenTeammate candidate = new OpenTeammate();
				candidate.ballData = teammates[i];
				// Path length comes from the pathfinding manager rather than a straight line, so
				// walls lengthen it.
				candidate.distanceToOpponentGoal = Globals.gameManager.pathfindingManager.CalculatePath(teammates[i].transform.position,opponentGoal.transform.position,true).totalPathDistance;
				openTeammates.Add(candidate);
			}
		}
		if(openTeammates.Count > 0) {
			int closestOpenTeammate = 0;
			for(int i=0;i<openTeammates.Count;i++) {
				if(openTeammates[i].distanceToOpponentGoal < openTeammates[closestOpenTeammate].distanceToOpponentGoal) {
					closestOpenTeammate = i;
				}
			}
			return openTeammates[closestOpenTeammate].ballData;
		}
		return null;
	}
	
	/// <summary>
	/// Treats each child of the pathfinding manager as a node and returns the one with the greatest
	/// Manhattan distance from the puck. Because it compares with strict &gt; starting from 0, it
	/// returns null when there are no children or all of them sit on the puck.
	/// </summary>
	public GameObject FindFarthestNodeFromPuck () {
		float distToPuck = 0f;
		Transform farthestNode = null;
		foreach(Transform child in Globals.gameManager.pathfindingManager.transform) {
			float dist = ManhattanDistance(child.position,puck.transform.position);
			if(dist > distToPuck) {
				distToPuck = dist;
				farthestNode = child;
			}
		}
		if(farthestNode != null) {
			return farthestNode.gameObject;
		}
		return null;
	}
	
	/// <summary>
	/// Intercept of the line with slope m through point; for example, point (2,5) with m 1 gives b
	/// 3.
	/// </summary>
	public float FindB (Vector2 point, float m) {
		return point.y - m*point.x;
	}
	
	public float SlopeIntercept (float m, float x, float b) {
		return (m*x)+b;
	}
	
	/// <summary>
	/// Sum of absolute axis differences; for example, (0,0,0) to (3,-4,0) gives 7.
	/// </summary>
	public float ManhattanDistance (Vector3 pos1, Vector3 pos2) {
		return Mathf.Abs(pos1.x - pos2.x) + Mathf.Abs(pos1.y - pos2.y) + Mathf.Abs(pos1.z - pos2.z);
	}
	
	/// <summary>
	/// Checks in priority order: a jam first, then whether an opponent, this ball, a teammate or
	/// nobody holds the puck.
	/// </summary>
	public void Evaluate () {
	
		if(JammedUp()) {
			currentState = AIState.JamUp;
		}
		else if(puck.carryer != null) {
			// While an opponent carries the puck after the round ends, the ball flees if the puck
			// is disrespecting and idles otherwise. During play, the ball nearest the own goal, or
			// a solo ball, with goaltending above 0 guards, and uses tight Goalie only when the
			// carrier is inside the red zone and the skill is 2.
			if(puck.carryer.GetComponent<BallData>().team != team) {
				if(Globals.gameManager.roundOver) {
					if(Globals.gameManager.puck.GetComponent<Puck>().disrespecting) {
						currentState = AIState.RunAwayFromPuck;
					}
					else {
						currentState = AIState.LiterallyNothing;
					}
				}
				else {
					if((ClosestToTeamGoal() || iAmAOneManArmy) && skill_goaltending > 0) {
						float puckDist = GoalieZoneDistance(teamGoal.transform.position,teamGoalAngle,puck.carryer.transform.position);
						if(puckDist < redZoneDistance && puckDist > 0) {
							if(skill_goaltending > 1) {
								currentState = AIState.Goalie;
							}
							else {
								currentState = AIState.LooseGoalie;
							}
						}
						else {
							currentState = AIState.LooseGoalie;
						}
					}
					else {
						currentState = AIState.ChasingPlayer;
					}
				}
			}
			else if(puck.carryer == gameObject) {
				if(Globals.gameManager.roundOver) {
					currentState = AIState.Disrespecting;
				}
				else if(ClosestToTeamGoal() && iAmAOneManArmy == false && ManhattanDistance(transform.position,teamGoal.transform.position) < ManhattanDistance(transform.position,opponentGoal.transform.position) && skill_goaltending > 1) {
					currentState = AIState.OffenseApproaching;
				}
				else {
					float goalDist = GoalieZoneDistance(opponentGoal.transform.position,opponentGoalAngle,transform.position);
					if(goalDist < redZoneDistance && goalDist > 0) {
						if(OpponentGoalAreaClear()) {
							currentState = AIState.SlamDunking;
						}
						else {
							currentState = AIState.OffenseRedZone;
						}
					}
					else {
						currentState = AIState.OffenseApproaching;
					}
				}
			}
			else {
				if(Globals.gameManager.roundOver) {
					currentState = AIState.LiterallyNothing;
				}
				else if(ClosestToTeamGoal()) {
					float playerDist = GoalieZoneDistance(teamGoal.transform.position,teamGoalAngle,puck.carryer.transform.position);
					if(playerDist < redZoneDistance && playerDist > 0) {
						currentState = AIState.Goalie;
					}
					else {
						currentState = AIState.LooseGoalie;
					}
				}
				else if(Vector2.Distance(puck.carryer.transform.position,opponentGoal.transform.position) < goalAreaDistance && FindOffensiveGoalie() != null && skill_aggression >= 2) {
					currentState = AIState.OffenseAssault;
				}
				else {
					currentState = AIState.OffenseSupport;
				}
			}
		}
		else {
			// With the puck loose, a solo ball chases when it is nearest or cannot goaltend. On a
			// team the farthest ball from the puck guards unless its goaltending is 0, and
			// everyone else chases.
			if(iAmAOneManArmy) {
				if(ClosestToPuck() || skill_goaltending == 0) {
					currentState = AIState.ChasingPuck;
				}
				else {
					float puckDist = GoalieZoneDistance(teamGoal.transform.position,teamGoalAngle,puck.transform.position);
					if(puckDist < redZoneDistance && puckDist > 0 && skill_goaltending > 1) {
						currentState = AIState.Goalie;
					}
					else {
						currentState = AIState.LooseGoalie;
					}
				}
			}
			else {
				if(FarthestTeammateFromPuck() && skill_goaltending != 0) {
					float puckDist = GoalieZoneDistance(teamGoal.transform.position,teamGoalAngle,puck.transform.position);
					if(puckDist < redZoneDistance && puckDist > 0 && skill_goaltending > 1) {
						currentState = AIState.Goalie;
					}
					else {
						currentState = AIState.LooseGoalie;
					}
				}
				else {
					currentState = AIState.ChasingPuck;
				}
			}
		}
	}
	
	/// <summary>
	/// Every branch writes pathfindingTarget and usually targetZRotation; a state with no branch
	/// keeps the ball's own position as its target.
	/// </summary>
	public void Decide () {
		
		
		GetComponent<BallHandling>().AICharging = false; //If the AI decides that it's time to charge, this variables will ge switched to true
		pathfindingTarget = transform.position;
	
		if(currentState == AIState.Goalie) {
			if(puck.carryer == null) {
				// Lerp with 0.6 puts the target 60% of the way from the puck toward the goal, in
				// between but nearer the goal.
				pathfindingTarget = Vector2.Lerp(puck.transform.position,teamGoal.transform.position,.6f);
			}
			else {
				pathfindingTarget = Vector2.Lerp(puck.carryer.transform.position,teamGoal.transform.position,.5f);
				if(Vector2.Distance(pathfindingTarget,teamGoal.transform.position) < 1f) {
					// If the midpoint is within 1 unit of the goal, the target is pushed to
					// exactly 1 unit out toward the carrier; for example, a carrier 1.6 away gives
					// a midpoint at 0.8, which is replaced.
					pathfindingTarget = teamGoal.transform.position + (puck.carryer.transform.position - teamGoal.transform.position).normalized * 1f;
				}
			}
			// Slides the target along the goal's right axis by up to 0.666 times the noise.
			pathfindingTarget += teamGoal.transform.right * perlin.Noise(Time.time) * .666f;
			Vector2 dir = (transform.position-teamGoal.transform.position).normalized;
			// Faces away from the goal, plus up to 60 degrees times the fast noise as wobble.
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90 + (perlin.Noise(Time.time * 10) * 60);
		}
		else if(currentState == AIState.LooseGoalie) {
			pathfindingTarget = Vector2.Lerp(puck.transform.position,teamGoal.transform.position,.666f);
			pathfindingTarget += new Vector3(perlin.Noise(Time.time),perlin.Noise(Time.time+51.34f)) * 1f;
			// Within 2.5 units the ball turns to face the carrier; otherwise it faces out from its
			// goal.
			if(puck.carryer != null && Vector2.Distance(transform.position,puck.carryer.transform.position) < 2.5f) {
				Vector2 dir = (puck.carryer.transform.position-transform.position).normalized;
				targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
			}
			else {
				Vector2 dir = (transform.position-teamGoal.transform.position).normalized;
				targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
			}
		}
		else if(currentState == AIState.GoalieClearing) {
			pathfindingTarget = opponentGoal.transform.position;
			// Charges while the charge is below 0.9 and cancels it when any opponent is closer
			// than 2.75.
			if(GetComponent<BallHandling>().ballCharge < .9f) {
				GetComponent<BallHandling>().AICharging = true;
			}
			if(DistanceToClosestOpponent() < 2.75f) {
				GetComponent<BallHandling>().AICharging = false;
			}
			Vector2 ourRight = teamGoal.transform.right;
			Vector2 clearingPath = (transform.position-teamGoal.transform.position).normalized;
			// Aims mostly along the goal's right axis (0.8 weight) instead of straight out.
			Vector2 dir = Vector2.Lerp(clearingPath,ourRight,.8f);
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
		}
		else if(currentState == AIState.ChasingPlayer) {
			pathfindingTarget = puck.carryer.transform.position;
			if(skill_agility > 0 && skill_aggression > 0) {
				bool cheatingTime = false;
				float deltaTime = .25f;
				// Samples the carrier's future position 0.25 s apart, up to 2.25 s ahead, and
				// takes the first one this ball could reach at 9 units per second; for example, i
				// = 4 is 1 s ahead and is taken if it is within 9 units. At i = 0 the test never
				// passes.
				for(int i=0;i<10;i++) {
					Vector2 predictedPos = (Vector2)puck.carryer.transform.position + (puck.carryer.GetComponent<Rigidbody2D>().velocity*deltaTime*i);
					if(Vector2.Distance(transform.position,predictedPos) < 9 * deltaTime * i) {
						cheatingTime = true;
						pathfindingTarget = predictedPos;
						break;
					}
				}
				if(cheatingTime == true) {
					// Pulls the intercept back to where the carrier's straight line meets a wall,
					// and agility 1 halves the distance from that wall point to the carrier.
					RaycastHit2D wallLinecast = Physics2D.Linecast(puck.carryer.transform.position,pathfindingTarget,wallLayerMask);
					if(wallLinecast) {
						pathfindingTarget = wallLinecast.point;
						if(skill_agility == 1) {
							pathfindingTarget = Vector3.Lerp(wallLinecast.point,puck.carryer.transform.position,.5f);
						}
					}
				}
			}
			Vector2 dir = (puck.carryer.transform.position-transform.position).normalized;
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
		}
		else if(currentState == AIState.ChasingPuck) {
			pathfindingTarget = puck.transform.position;
			//Assuming the puck isn't stopped
			if(puck.GetComponent<Rigidbody2D>().velocity.magnitude > 1) {
				//If the puck has slow velocity, or skill level is 0, go directly to puck
				if(puck.GetComponent<Rigidbody2D>().velocity.magnitude < 2 || skill_agility == 0) {
					pathfindingTarget = puck.transform.position;
				}
				//Otherwise, if our skill is above 0, and puck has higher velocity, predict the target to cut off the puck!
				else {
					pathfindingTarget = puck.transform.position;
					bool cheatingTime = false;
					float deltaTime = .25f;
					for(int i=0;i<10;i++) {
						Vector2 predictedPos = (Vector2)puck.transform.position + (puck.GetComponent<Rigidbody2D>().velocity*deltaTime*i);
						if(Vector2.Distance(transform.position,predictedPos) < 7 * deltaTime * i) {
							cheatingTime = true;
							pathfindingTarget = predictedPos;
							break;
						}
					}
					if(cheatingTime == true) {
						RaycastHit2D wallLinecast = Physics2D.Linecast(puck.transform.position,pathfindingTarget,wallLayerMask);
						if(wallLinecast) {
							pathfindingTarget = wallLinecast.point;
							if(skill_agility == 1) {
								pathfindingTarget = Vector3.Lerp(wallLinecast.point,puck.transform.position,.5f);
							}
						}
					}
				}
			}
			// Faces along this ball's own velocity; at rest the normalized vector is zero and
			// Atan2 gives 0, so the angle becomes -90.
			Vector2 dir = (GetComponent<Rigidbody2D>().velocity).normalized;
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
		}
		else if(currentState == AIState.OffenseApproaching) {
			pathfindingTarget = opponentGoal.transform.position;
			Vector2 dir = (GetComponent<Rigidbody2D>().velocity).normalized;
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
		}
		else if(currentState == AIState.OffenseRedZone) {
			pathfindingTarget = opponentGoal.transform.position;
			bool shouldShoot = true;
			// Shoots only when the line to the goal hits nothing but this ball, and only once
			// facing is within about 24 degrees (dot above 0.9125). Otherwise it strafes up to 6
			// units along the goal's right axis.
			RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position,opponentGoal.transform.position,wallsPlayersLayerMask);
			for(int i=0;i<hits.Length;i++) {
				if(hits[i].transform.gameObject != gameObject) {
					shouldShoot = false;
				}
			}
			if(shouldShoot) {
				if(Vector2.Dot(transform.up,(opponentGoal.transform.position-transform.position).normalized) > .9125f) {
					GetComponent<BallHandling>().Shoot(GetComponent<BallData>().carryObject,.25f,1f);
				}
			}
			else {
				pathfindingTarget += opponentGoal.transform.right * perlin.Noise(Time.time*3) * 6;
			}
			Vector2 dir = (opponentGoal.transform.position-transform.position).normalized;
			// Aim wobble shrinks as skill_shooting rises.
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90 + (perlin.Noise(Time.time * 8) * Map.map(skill_shooting,0,2,70f,0f));
		}
		else if(currentState == AIState.OffenseSupport) {
			// Waits two thirds of the way from the puck toward the opponent goal.
			pathfindingTarget = Vector2.Lerp(puck.transform.position,opponentGoal.transform.position,.666f);
			Vector2 dir = (GetComponent<Rigidbody2D>().velocity).normalized;
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
		}
		else if(currentState == AIState.OffenseAssault) {
			if(offensiveGoalie != null) {
				pathfindingTarget = offensiveGoalie.transform.position;
				Vector2 dir = (GetComponent<Rigidbody2D>().velocity).normalized;
				targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
			}
			else {
				pathfindingTarget = Vector2.Lerp(puck.transform.position,opponentGoal.transform.position,.5f);
				Vector2 dir = (offensiveGoalie.transform.position-transform.position).normalized;
				targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
			}
		}
		else if(currentState == AIState.SlamDunking) {
			pathfindingTarget = opponentGoal.transform.position;
			Vector2 dir = (opponentGoal.transform.position-transform.position).normalized;
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
		}
		else if(currentState == AIState.Passing) {
			pathfindingTarget = opponentGoal.transform.position;
			// Faces the receiver and shoots once the current z angle is within 10 degrees of that
			// facing.
			Vector2 dir = (openTeammate.transform.position-transform.position).normalized;
			targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
			if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z,targetZRotation)) <= 10) {
				GetComponent<BallHandling>().Shoot(GetComponent<BallData>().carryObject,.25f,1f);
			}
		}
		else if(currentState == AIState.Disrespecting) {
			// Heads for the nearest opponent and charges only during the first disrespectLength
			// seconds after the round ends.
			if(opponents.Length == 0) {
				pathfindingTarget = transform.position;
			}
			else {
				disrespectTarget = FindClosestOpponent();
				pathfindingTarget = disrespectTarget.transform.position;
				if(disrespectTimer < disrespectLength) {
					GetComponent<BallHandling>().AICharging = true;
				}
				else {
					GetComponent<BallHandling>().AICharging = false;
				}
				Vector2 dir = (disrespectTarget.transform.position-transform.position).normalized;
				targetZRotation = (Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg) - 90;
			}
		}
		else if(currentState == AIState.JamUp) {
			// Backs off 3 units opposite to where the ball faces, to break free of the puck.
			pathfindingTarget = transform.position - transform.up * 3f;
		}
		else if(currentState == AIState.RunAwayFromPuck) {
			pathfindingTarget = FindFarthestNodeFromPuck().transform.position;
		}
		else if(currentState == AIState.LiterallyNothing) {
			pathfindingTarget = transform.position;
		}
		// The path is recomputed on every decision whatever the state; Act follows it only when
		// the straight line is blocked.
		pathfindingPath = Globals.gameManager.pathfindingManager.CalculatePath(transform.position,pathfindingTarget,true);
	}
	
	public void Act () {
		// Needs both canMove and a state other than LiterallyNothing; otherwise input is zeroed
		// below.
		if(GetComponent<BallData>().canMove && currentState != AIState.LiterallyNothing) {
			bool pathBlocked = false;
			// Any pathShortcutMask hit other than this ball's own transform means the straight
			// line is blocked.
			RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position,pathfindingTarget,pathShortcutMask);
			for(int i=0;i<hits.Length;i++) {
				if(hits[i].transform != transform) {
					pathBlocked = true;
				}
			}
			if(!pathBlocked) {
				Vector2 dir = new Vector2(pathfindingTarget.x-transform.position.x,pathfindingTarget.y-transform.position.y);
				// Input length is distance mapped over .15..0.5 onto 0..1, then clamped to 0..1,
				// so the ball slows as it nears the target.
				GetComponent<BallInput>().axis1Input = dir.normalized * Mathf.Clamp(Map.map(Vector2.Distance(transform.position,pathfindingTarget),.15f,.5f,0f,1f),0f,1f);
			}
			else {
				if(pathfindingPath!=null) {
					if(pathfindingPath.nodes.Count > 0) {
						PathfindingNode targetNode = pathfindingPath.nodes[0];
						// Walks path nodes in order and keeps the last one reachable in a straight
						// line, stopping at the first blocked one. If the first node is blocked,
						// node 0 is still the target. Input here is always full length.
						for(int i=0;i<pathfindingPath.nodes.Count;i++) {
							bool shortcutBlocked = false;
							RaycastHit2D[] shortcutHits = Physics2D.LinecastAll(transform.position,pathfindingPath.nodes[i].transform.position,pathShortcutMask);
							for(int j=0;j<shortcutHits.Length;j++) {
								if(shortcutHits[j].transform != transform) {
									shortcutBlocked = true;
								}
							}
							if(!shortcutBlocked) {
								targetNode = pathfindingPath.nodes[i];
							}
							else {
								break;
							}
						}
						Vector2 dir = new Vector2(targetNode.transform.position.x-transform.position.x,targetNode.transform.position.y-transform.position.y);
						GetComponent<BallInput>().axis1Input = dir.normalized;
					}
				}
				else {
					Vector2 dir = new Vector2(pathfindingTarget.x-transform.position.x,pathfindingTarget.y-transform.position.y);
					GetComponent<BallInput>().axis1Input = dir.normalized;
				}
			}
			
			
			// Eases rotation toward the target at a rate of 5 times the frame time, taking the
			// shorter way around 360.
			currentZRotation = Mathf.LerpAngle(currentZRotation,targetZRotation,Time.deltaTime*5);
			transform.rotation = Quaternion.Euler(0,0,currentZRotation);
			// Every shoveDelay seconds this casts a 0.5-radius circle 1.5 units ahead on the
			// Player layer. It shoves any opposing ball that carries something, or the cached
			// offensiveGoalie.
			if(shoveTimer <= 0) {
				shoveTimer = shoveDelay;
				RaycastHit2D[] coneCasts = Physics2D.CircleCastAll(transform.position,.5f,transform.up,1.5f,playerMask);
				foreach(RaycastHit2D hit in coneCasts) {
					if(hit.collider.gameObject != gameObject) {
						if(hit.collider.gameObject.GetComponent<BallData>()) {
							if(hit.collider.gameObject.GetComponent<BallData>().team!=GetComponent<BallData>().team) {
								if(hit.collider.gameObject.GetComponent<BallData>().carryObject != null) {
									GetComponent<BallShove>().Shove();
								}
								else if(offensiveGoalie != null && hit.collider.gameObject == offensiveGoalie) {
									GetComponent<BallShove>().Shove();
								}
							}
						}
					}
				}
			}
			else {
				shoveTimer -= Time.deltaTime;
			}
			
			
			// While carrying toward goal, this adds noise of up to 2 to the input, then clamps it
			// back to unit length.
			if(currentState == AIState.OffenseApproaching || currentState == AIState.OffenseRedZone) {
				GetComponent<BallInput>().axis1Input += new Vector2(perlin.Noise(Time.time*5),perlin.Noise(Time.time+23.52f)) * 2f;
				if(GetComponent<BallInput>().axis1Input.magnitude > 1f) {
					GetComponent<BallInput>().axis1Input = GetComponent<BallInput>().axis1Input.normalized;
				}
			}
		}
		else {
			GetComponent<BallInput>().axis1Input = Vector2.zero;
		}
		
		// Runs even when the ball cannot move, so the disrespect timing keeps advancing.
		if(Globals.gameManager.roundOver) {
			disrespectTimer += Time.deltaTime;
		}
		else {
			disrespectTimer = 0;
		}
	}
	
	// Use this for initialization
	void Start () {
		puck = Globals.gameManager.puck.GetComponent<Puck>();
		team = GetComponent<BallData>().team;
		teamGoal = team.goalNode;
		
		// The opponent is whichever of teams[0] and teams[1] this ball is not on.
		TeamData opponent = Globals.gameManager.teams[0];
		if(GetComponent<BallData>().team == opponent) {
			opponent = Globals.gameManager.teams[1];
		}
		opponentGoal = opponent.goalNode;
		
		redZoneDistance = 10f;
		goalAreaDistance = 14f;
		
		teammates = team.members.ToArray();
		opponents = opponent.members.ToArray();
		
		if(teammates.Length == 1) {
			iAmAOneManArmy = true;
		}
		else {
			iAmAOneManArmy = false;
		}
		
		teamGoalAngle = teamGoal.transform.eulerAngles.z;
		opponentGoalAngle = opponentGoal.transform.eulerAngles.z;
		
		playerMask = 1 << LayerMask.NameToLayer("Player");
		wallLayerMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Spike") | 1 << LayerMask.NameToLayer("Forcefield");
		wallsPlayersLayerMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Spike") | 1 << LayerMask.NameToLayer("Forcefield") | 1 << LayerMask.NameToLayer("Player");
		pathShortcutMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Spike") | 1 << LayerMask.NameToLayer("Forcefield") | 1 << LayerMask.NameToLayer("ShortcutBlocker");
		
		aiTickerLength = .25f;
		// A random phase spreads the AI ticks of different balls across frames.
		aiTicker = Random.Range(0,aiTickerLength);
		
		if(skill_aggression == 0) {
			shoveDelay = 2f;
		}
		else if(skill_aggression == 1) {
			shoveDelay = .6f;
		}
		else {
			shoveDelay = .05f;
		}
		// A random start staggers the first shove check.
		shoveTimer = Random.Range(0,shoveDelay);
		
		disrespectLength = .75f;
		
		// Balls on teams[0] take RedTeamObstruction; all others take BlueTeamObstruction.
		if(GetComponent<BallData>().team == Globals.gameManager.teams[0]) {
			pathBlockingMask = 1 << LayerMask.NameToLayer("RedTeamObstruction");
		}
		else {
			pathBlockingMask = 1 << LayerMask.NameToLayer("BlueTeamObstruction");
		}
		
		perlin = new Perlin();
	}
	
	// Update is called once per frame
	void Update () {
		// Subtracting the length instead of zeroing keeps the 0.25 s cadence steady. Evaluate must
		// precede Decide, which reads currentState and offensiveGoalie, while Act and the jam
		// timer run every frame.
		aiTicker += Time.deltaTime;
		if(aiTicker > aiTickerLength) {
			aiTicker -= aiTickerLength;
			Evaluate();
			Decide();
		}
		jamUpTimer+=Time.deltaTime;
		Act();
	}
}
