/*
 * At start, shows a robot symbol for AI balls, otherwise the symbol at the account's index.
 */
using UnityEngine;

public class BallSymbol : MonoBehaviour {

	public GameObject[] symbols;
	public GameObject robotSymbol;
	public GameObject currentSymbol;
	
	void Start () {
        if (this.GetComponent<BallData>().AI){
            currentSymbol = robotSymbol;
        }else{
            // The account's symbol value must be a valid index into `symbols`.
            currentSymbol = symbols[this.GetComponent<BallData>().playerData.account.symbol];
        }
        currentSymbol.SetActive(true);
	}
}
