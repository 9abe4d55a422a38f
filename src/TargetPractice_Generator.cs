using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Builds a random target-practice arena on a 40 by 20 occupancy grid, placing two special arena
/// elements and then static and moving targets that can be reached from the player line.
/// </summary>
public class TargetPractice_Generator : MonoBehaviour {

    public GameObject[] arenaElementPrefabs;

    public List<TargetPractice_ArenaElement> arenaElements;
    public List<TargetPractice_Target> targets;
    public GameObject playerLine;
    public GameObject playerLineStart, playerLineEnd;
    public GameObject targetPrefab;
    public GameObject movingTargetPrefab;
    public GameObject tileArrayPrefab;

    public List<TargetPractice_Puck> pucks;


    int obstructionMask;

    //Count how many elements have been placed
    int elementCount = 0;

    //Since we probably like having at least one ramp and such, we'll set a few X values for specific items that we'd like to appear more often
    float[] specialXPositions;
    int[] specialElements;

    bool[,] tileArray;



    /// <summary>
    /// Called at start and again whenever every target is broken, so it first clears the previous
    /// arena and rebuilds the grid and the target list from scratch.
    /// </summary>
    public void GenerateLevel() {
        RemoveElements();

        //40 wide, and 20 where the two halves are each 10 tall. The last five tiles in the middle are ignored because of the barrier
        tileArray = new bool[40, 20];

        obstructionMask = 1 << LayerMask.NameToLayer("TargetPracticeObstruction");

        arenaElements = new List<TargetPractice_ArenaElement>();
        targets = new List<TargetPractice_Target>();


        // Three candidate X columns, one per band, so the special elements spread across the arena
        // instead of clustering.
        specialXPositions = new float[] { Random.Range(25, 31), Random.Range(17.5f, 22.5f), Random.Range(13, 15) };

        //Shuffle the Special X Values
        for (int i = 0; i < 10; ++i) {
            int rand1 = Random.Range(0, 3);
            int rand2 = Random.Range(0, 3);
            float temp = specialXPositions[rand1];
            specialXPositions[rand1] = specialXPositions[rand2];
            specialXPositions[rand2] = temp;
        }


        //Run through and add special elements as described above
        specialElements = new int[3];
        // Picks up to three distinct prefab indices. The iteration cap of 100 stops an endless
        // loop when there are fewer than three prefabs, which leaves the remaining slots at index
        // 0.
        for(int i = 0, iter = 0; i < 3; ++iter) {
            int randGen = Random.Range(0, arenaElementPrefabs.Length);
            bool noMatch = true;
            for(int g = 0; g < i; ++g) {
                if(specialElements[g] == randGen) {
                    noMatch = false;
                }
            }
            if(noMatch) {
                specialElements[i] = randGen;
                ++i;
            }

            if(iter >= 100) {
                break;
            }
        }
        // Only two special elements are placed. The third shuffled X is still used as a target
        // hint below.
        for(int i = 0; i < 2; ++i) {
            //set the block of the place being set to "Used"
            float sp = specialXPositions[i];
            // With i of 0 or 1 this gives Y of 3 or 10, one element low and one in the middle.
            float y = Map.map(i, 0, 2, 3, 17);
            PlaceSpecial(specialElements[i], (int)sp, (int)y);
            
            //Mark the tiles around the special element as used
            for(int x = -2; x < 5; ++x) {
                // Marks a 7 by 5 block from x-2 to x+4 and y-2 to y+2. The row check keeps Y
                // inside the grid, but X is not checked, so the special X values must stay at
                // least 2 from 0 and within 35.
                for(int r = -2; r < 3; ++r) {
                    if(((int)y + r) > 0 && ((int)y + r) < 20) {
                        tileArray[(int)sp + x, (int)y + r] = true;
                    }
                }
            }
        }



        int numPlacedStaticTargets = 0;
        // Up to 500 attempts to place two static targets. Setting q to 500 ends the loop early
        // once two are placed.
        for(int q = 0; q < 500; ++q) {
            float targetX = Random.Range(10, 35);
            if (numPlacedStaticTargets < 3) {
                // The first targets are pulled toward the special columns, offset by -3 to +8, so
                // they sit near the obstacles.
                targetX = specialXPositions[numPlacedStaticTargets] + Random.Range(-3f, 8f);
            }
            
            bool placed = PlaceStaticTarget((int)targetX, (int)Random.Range(5f, 15));
            if (placed) {
                numPlacedStaticTargets ++;
            }
            if(numPlacedStaticTargets >= 2) {
                q = 500;
            }
        }

        int numPlacedMovingTargets = 0;
        // One moving target is wanted. For the first 250 tries it is biased toward the first
        // special column, and after that any column from 10 to 34 may be used.
        for (int q = 0; q < 500; ++q) {
            float targetX = Random.Range(10, 35);
            if (q < 250) {
                targetX = specialXPositions[numPlacedMovingTargets] + Random.Range(-3f, 8f);
            } else {
                targetX = Random.Range(10, 35);
            }
            bool placed = PlaceMovingTarget((int)targetX, (int)Random.Range(5f, 15), (int)(Random.Range(2f, 5)));
            if(placed) {
                numPlacedMovingTargets ++;
            }
            if (numPlacedMovingTargets >= 1) {
                q = 500;
            }
        }

        //MAKE that we have five per.
        if (numPlacedStaticTargets + numPlacedMovingTargets + 3 < 5) {
            int q = 0;
            for (; q < 200 && numPlacedStaticTargets + numPlacedMovingTargets + 3 < 5; ++q) {
                float targetX = Random.Range(11, 35);
                bool placed = PlaceStaticTarget((int)targetX, (int)Random.Range(5f, 15));
                if (placed) {
                    numPlacedStaticTargets++;
                }
            }
            // If the 200 extra attempts still fail, the whole scene is reloaded rather than
            // leaving the round short of targets.
            if(numPlacedStaticTargets + numPlacedMovingTargets + 3 < 5) {
                Application.LoadLevel("Arena3D");
            }
        }

    }
     



    /// <summary>
    /// Special prefabs are rotated 270 degrees about Z. Each one carries its own target, which is
    /// added to the list that must be emptied to finish the round.
    /// </summary>
    public void PlaceSpecial(int prefabNumber, int xPosition, int yPosition) {
        //Actually instantiate the GameObject to start
        GameObject instantiatedGO = GameObject.Instantiate(arenaElementPrefabs[prefabNumber], new Vector3(xPosition, yPosition, 0), Quaternion.Euler(0, 0, 270)) as GameObject;

        arenaElements.Add(instantiatedGO.GetComponent<TargetPractice_ArenaElement>());
        targets.Add(instantiatedGO.GetComponent<TargetPractice_ArenaElement>().target);
        return;
    }

    //Place Target
    public bool PlaceStaticTarget(int xPosition, int yPosition) {
        //First make sure it's in a place that will traditionally be reachable from the player line
        for(int r = 0; r < 10; ++r) {

            RaycastHit2D hit = Physics2D.CircleCast(new Vector3(xPosition, yPosition, 0), 0.75f, Vector3.Lerp(playerLineStart.transform.position, playerLineEnd.transform.position, r / 10f) - new Vector3(xPosition, yPosition, 0), 100, obstructionMask);
            if (hit) {
                if (hit.transform.gameObject == playerLine) {

                    //Make sure the entire blocks around it are available. Moreover that will assist in not having them overlapping walls.
                    bool clearSpace = true;

                    for(int x = -1; x < 2; ++x) {
                        for (int y = -1; y < 2; ++y) {
                            // No bounds check is made here, so X must stay between 1 and 38 and Y
                            // between 1 and 18. The callers' ranges of 10 to 34 plus offsets, and
                            // 5 to 14, keep within that.
                            if(tileArray[xPosition + x, yPosition + y]) {
                                clearSpace = false;
                            }
                        }
                    }

                    if(clearSpace) {
                        GameObject instantiatedGO = GameObject.Instantiate(targetPrefab, new Vector3(xPosition, yPosition, 0), Quaternion.Euler(0, 180, 0)) as GameObject;
                        targets.Add(instantiatedGO.GetComponent<TargetPractice_Target>());

                        //Mark the tiles around the target as used
                        for (int x = -1; x < 2; ++x) {
                            for (int y = -1; y < 2; ++y) {
                                tileArray[xPosition + x, yPosition + y] = true;
                            }
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }


    //Place Target
    public bool PlaceMovingTarget(int xPosition, int yPosition, int movementRadius) {

        //First make sure it's in a place that will traditionally be reachable from the player line
        for(int t = -1; t < 2; ++t) {
            float tempY = yPosition + (movementRadius / 3f) * t;

            for (int r = 0; r < 10; ++r) {

                RaycastHit2D hit = Physics2D.CircleCast(new Vector3(xPosition, tempY, 0), 0.75f, Vector3.Lerp(playerLineStart.transform.position, playerLineEnd.transform.position, r / 10f) - new Vector3(xPosition, tempY, 0), 100, obstructionMask);
                if (hit) {
                    if (hit.transform.gameObject == playerLine) {

                        //Make sure the entire blocks around it are available. Moreover that will assist in not having them overlapping walls.
                        bool clearSpace = true;

                        //Check for all the necessary tiles
                        for (int y = -movementRadius; y < (movementRadius + 1); ++y) {

                            if(yPosition + y > -1 && yPosition + y < 20) {
                                if (tileArray[xPosition, yPosition + y]) {
                                    clearSpace = false;
                                }
                            } else {
                                //This fixes a bug where some moving targets would be placed out of bounds, and their movement boundaries would be outside the map.
                                //By a similar extent, I've decided that you can no longer have moving targets in the upper and lower regions of the level for simplicity's sake.
                                clearSpace = false;
                            }
                        }

                        if (clearSpace) {
                            GameObject instantiatedGO = GameObject.Instantiate(movingTargetPrefab, new Vector3(xPosition, yPosition, 0), Quaternion.Euler(0, 180, 0)) as GameObject;
                            instantiatedGO.GetComponent<TargetPractice_MovingTarget>().centerY = yPosition;
                            instantiatedGO.GetComponent<TargetPractice_MovingTarget>().movementRadius = movementRadius;
                            targets.Add(instantiatedGO.GetComponent<TargetPractice_Target>());


                            //Mark the tiles along the movement range as used
                            for (int y = -movementRadius; y < (movementRadius + 1); ++y) {
                                tileArray[xPosition, yPosition + y] = true;
                            }
                            return true;
                        }
                    }
                }
            }
        }
        return false;

    }







    /// <summary>
    /// Destroys the previous arena elements but only the pucks that already entered the arena. The
    /// puck still waiting at the spawner survives the rebuild. The loop steps back after RemoveAt
    /// so that no puck is skipped.
    /// </summary>
    public void RemoveElements() {
        for (int i = 0; i < arenaElements.Count; ++i) {
            Destroy(arenaElements[i].gameObject);
        }
        arenaElements = new List<TargetPractice_ArenaElement>();

        for(int i = 0; i < pucks.Count; ++i) {
            if(pucks[i].enteredArena) {
                Destroy(pucks[i].gameObject);
                pucks.RemoveAt(i);
                --i;
            }
        }


    }


    /// <summary>
    /// Debug aid that draws one tile per grid cell and colours the occupied cells red.
    /// </summary>
    public void AssignTileArrayThing() {
        for(int x = 0; x < 40; ++x) {
            for(int y = 0; y < 20; ++y) {
                GameObject instantiatedGO = GameObject.Instantiate(tileArrayPrefab, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                if (tileArray[x, y]) {
                    instantiatedGO.GetComponent<Renderer>().material.color = Color.red;
                }
            }
        }
    }


    /// <summary>
    /// Registers itself globally before GenerateLevel, since pucks and targets reach the generator
    /// through the game manager.
    /// </summary>
    void Start() {
        //Set relevant data
        Globals.gameManager.targetPractice = true;
        // The normal match puck is hidden while this mode runs.
        Globals.gameManager.puck.SetActive(false);
        Globals.gameManager.targetPracticeGenerator = this;
        pucks = new List<TargetPractice_Puck>();

        //Do Initial Level Generation
        GenerateLevel();
    }



}
