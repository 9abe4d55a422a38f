/*
 * Builds a random obstacle course of 16 numbered elements laid end to end: a start piece, 14
 * random straight or corner pieces, and an end piece. Every piece after the start is placed at the
 * link position and rotation of the spacer before it. Each piece except the end gets a spacer at
 * its own link, so consecutive pieces always join through a spacer. elementList is indexed by
 * element number, and checkpoints read it to place respawns. pathDirection tracks turns so that
 * the path never strays more than one corner from its starting heading.
 */
using UnityEngine;

public class ObstacleCourse_Generator : MonoBehaviour {

	public GameObject startElementPrefab;
	public GameObject endElementPrefab;
	public GameObject spacerElementPrefab;

	public GameObject[] elementPrefabsStraight;
	public GameObject[] elementPrefabsCorner;

	private int pathDirection;

	/// <summary>
	/// courseLength includes the start and end pieces, so 16 gives 14 middle pieces and 15 spacers,
	/// one after every piece except the end.
	/// </summary>
	private int courseLength = 16;
	private int elementsSinceCorner;

	private int elementsSpawned;

	public ObstacleCourse_Element[] elementList;
	public ObstacleCourse_Element[] spacerList;

	private int previousStraightPieceSpawned;
	private int previousCurvedPieceSpawned;

	public void GenerateLevel () {

		// -1 means no earlier pick, so the first choice of each kind is never rerolled.
		previousStraightPieceSpawned = -1;
		previousCurvedPieceSpawned = -1;

		pathDirection = 0;
		elementsSinceCorner = 0;

		elementsSpawned = 0;
		elementList = new ObstacleCourse_Element[courseLength];
		spacerList = new ObstacleCourse_Element[courseLength - 1];

		GameObject newStartElement = Instantiate (startElementPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Points the link's checkpoint back at its element so that the checkpoint can read
		// elementNumber.
		newStartElement.GetComponent<ObstacleCourse_Element>().linkObject.GetComponent<ObstacleCourse_Checkpoint>().parentElement = newStartElement.GetComponent<ObstacleCourse_Element>();
		newStartElement.GetComponent<ObstacleCourse_Element>().elementNumber = 0;

		elementList[elementsSpawned] = newStartElement.GetComponent<ObstacleCourse_Element>();

		GameObject newSpacer = Instantiate (spacerElementPrefab, newStartElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.position, Quaternion.identity) as GameObject;
		spacerList[elementsSpawned] = newSpacer.GetComponent<ObstacleCourse_Element>();
		elementsSpawned += 1;

		// Each AddElement call raises elementsSpawned by one, from 1 to 15 over the 14 calls, so
		// the end piece lands at index 15.
		for (int i = 0; i < courseLength - 2; i++) {

			AddElement ();

		}
		
		// The end piece attaches to the last spacer's link, and its number courseLength - 1
		// matches its index.
		GameObject newFinishElement = Instantiate (endElementPrefab, spacerList[elementsSpawned - 1].linkObject.transform.position, spacerList[elementsSpawned - 1].linkObject.transform.rotation) as GameObject;

		elementList[elementsSpawned] = newFinishElement.GetComponent<ObstacleCourse_Element>();
		newFinishElement.GetComponent<ObstacleCourse_Element>().elementNumber = courseLength - 1;

		elementsSpawned += 1;

	}

	/// <summary>
	/// Appends one piece at index elementsSpawned, attaches it to the link of the spacer at
	/// elementsSpawned - 1, sets its number to that index and adds its spacer.
	/// </summary>
	public void AddElement () {

		bool spawnCorner = false;

		// A corner needs at least one straight since the last corner and then has a 40% chance, so
		// two corners are never adjacent and the first middle piece is always straight.
		if (elementsSinceCorner > 0 && Random.value < 0.4f) {

			spawnCorner = true;

		}

		if (spawnCorner) {

			// Rerolls up to 50 times to avoid repeating the previous corner prefab; with only one
			// prefab the loop runs all 50 times and repeats it.
			int randomElementType = Random.Range (0, elementPrefabsCorner.Length);			
			int timesLooped1 = 0;	
			while (randomElementType == previousCurvedPieceSpawned && timesLooped1 < 50) {
				
				timesLooped1 += 1;
				randomElementType = Random.Range (0, elementPrefabsCorner.Length);
				
			}
			previousCurvedPieceSpawned = randomElementType;

			GameObject newElement = Instantiate (elementPrefabsCorner[randomElementType], spacerList[elementsSpawned - 1].linkObject.transform.position, spacerList[elementsSpawned - 1].linkObject.transform.rotation) as GameObject;
			newElement.GetComponent<ObstacleCourse_Element>().linkObject.GetComponent<ObstacleCourse_Checkpoint>().parentElement = newElement.GetComponent<ObstacleCourse_Element>();
			newElement.GetComponent<ObstacleCourse_Element>().elementNumber = elementsSpawned;

			// An unmirrored corner moves pathDirection by +1 and a mirrored one by -1. From -1
			// only unmirrored is used, from 1 only mirrored, and from 0 either at 50%, so the
			// value stays within -1 to 1.
			if (pathDirection == -1) {

				newElement.transform.localScale = new Vector3 (1, 1, 1);

				pathDirection = 0;

			} else if (pathDirection == 1) {

				newElement.transform.localScale = new Vector3 (-1, 1, 1);

				// The mirrored corner's link is turned 180 degrees about z, which sets the
				// rotation of the spacer and the next piece placed there.
				newElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.Rotate (0, 0, 180);

				pathDirection = 0;

			} else if (pathDirection == 0) {

				if (Random.value < 0.5f) {

					newElement.transform.localScale = new Vector3 (1, 1, 1);

					pathDirection = 1;

				} else {

					newElement.transform.localScale = new Vector3 (-1, 1, 1);

					newElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.Rotate (0, 0, 180);

					pathDirection = -1;

				}

			}

			elementsSinceCorner = 0;

			elementList[elementsSpawned] = newElement.GetComponent<ObstacleCourse_Element>();

			GameObject newSpacer = Instantiate (spacerElementPrefab, newElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.position, newElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.rotation) as GameObject;
			spacerList[elementsSpawned] = newSpacer.GetComponent<ObstacleCourse_Element>();
			elementsSpawned += 1;

		} else {

			int randomElementType = Random.Range (0, elementPrefabsStraight.Length);

			int timesLooped2 = 0;	
			// Same bounded reroll as for corners, avoiding a repeat of the previous straight
			// prefab.
			while (randomElementType == previousStraightPieceSpawned && timesLooped2 < 50) {
				
				timesLooped2 += 1;
				randomElementType = Random.Range (0, elementPrefabsStraight.Length);
				
			}
			previousStraightPieceSpawned = randomElementType;

			GameObject newElement = Instantiate (elementPrefabsStraight[randomElementType], spacerList[elementsSpawned - 1].linkObject.transform.position, spacerList[elementsSpawned - 1].linkObject.transform.rotation) as GameObject;
			newElement.GetComponent<ObstacleCourse_Element>().linkObject.GetComponent<ObstacleCourse_Checkpoint>().parentElement = newElement.GetComponent<ObstacleCourse_Element>();
			newElement.GetComponent<ObstacleCourse_Element>().elementNumber = elementsSpawned;
			// Counting straights since the last corner is what lets the next call consider a
			// corner.
			elementsSinceCorner += 1;
			
			elementList[elementsSpawned] = newElement.GetComponent<ObstacleCourse_Element>();
			
			GameObject newSpacer = Instantiate (spacerElementPrefab, newElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.position, newElement.GetComponent<ObstacleCourse_Element>().linkObject.transform.rotation) as GameObject;
			spacerList[elementsSpawned] = newSpacer.GetComponent<ObstacleCourse_Element>();
			elementsSpawned += 1;

		}

	}

}
