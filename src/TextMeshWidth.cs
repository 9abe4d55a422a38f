/*
 * In Awake, builds a public lookup from single-character strings to float values, covering
 * uppercase and lowercase Latin letters, the digits 0 to 9 and the space.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextMeshWidth : MonoBehaviour
{

	/// <summary>
	/// Keys are strings, not chars. Characters not listed, such as punctuation, are absent: the
	/// indexer throws KeyNotFoundException for them and TryGetValue returns false.
	/// </summary>
	public Dictionary<string, float> widthDictionary;
	void Awake()
	{
		// A fresh dictionary is made on every Awake. Add throws ArgumentException on a duplicate
		// key, so a key repeated in this list would stop Awake there.
		widthDictionary = new Dictionary<string, float>();
		
		widthDictionary.Add("A", 1f);
		widthDictionary.Add("B", 0.87f);
		widthDictionary.Add("C", 0.91f);
		widthDictionary.Add("D", 0.9f);
		widthDictionary.Add("E", 0.75f);
		widthDictionary.Add("F", 0.75f);
		widthDictionary.Add("G", 0.975f);
		widthDictionary.Add("H", 0.85f);
		widthDictionary.Add("I", 0.25f);
		widthDictionary.Add("J", 0.575f);
		widthDictionary.Add("K", 0.88f);
		widthDictionary.Add("L", 0.75f);
		widthDictionary.Add("M", 1.05f);
		widthDictionary.Add("N", 0.92f);
		widthDictionary.Add("O", 1f);
		widthDictionary.Add("P", 0.875f);
		widthDictionary.Add("Q", 0.97f);
		widthDictionary.Add("R", 0.86f);
		widthDictionary.Add("S", 0.94f);
		widthDictionary.Add("T", 0.9f);
		widthDictionary.Add("U", 0.875f);
		widthDictionary.Add("V", 1.05f);
		widthDictionary.Add("W", 1.64f);
		widthDictionary.Add("X", 0.92f);
		widthDictionary.Add("Y", 0.92f);
		widthDictionary.Add("Z", 0.92f);

		// The default string comparer is case-sensitive, so lowercase keys are separate entries
		// from the uppercase ones above.
		widthDictionary.Add("a", 0.81f);
		widthDictionary.Add("b", 0.81f);
		widthDictionary.Add("c", 0.8f);
		widthDictionary.Add("d", 0.8f);
		widthDictionary.Add("e", 0.81f);
		widthDictionary.Add("f", 0.666f);
		widthDictionary.Add("g", 0.81f);
		widthDictionary.Add("h", 0.775f);
		widthDictionary.Add("i", 0.25f);
		widthDictionary.Add("j", 0.53f);
		widthDictionary.Add("k", 0.78f);
		widthDictionary.Add("l", 0.25f);
		widthDictionary.Add("m", 1.3f);
		widthDictionary.Add("n", 0.8f);
		widthDictionary.Add("o", 0.8f);
		widthDictionary.Add("p", 0.8f);
		widthDictionary.Add("q", 0.8f);
		widthDictionary.Add("r", 0.55f);
		widthDictionary.Add("s", 0.8f);
		widthDictionary.Add("t", 0.64f);
		widthDictionary.Add("u", 0.82f);
		widthDictionary.Add("v", 0.83f);
		widthDictionary.Add("w", 1.51f);
		widthDictionary.Add("x", 0.77f);
		widthDictionary.Add("y", 0.9f);
		widthDictionary.Add("z", 0.8f);

		widthDictionary.Add("0", 0.85f);
		widthDictionary.Add("1", 0.3f);
		widthDictionary.Add("2", 0.85f);
		widthDictionary.Add("3", 0.85f);
		widthDictionary.Add("4", 0.9f);
		widthDictionary.Add("5", 0.85f);
		widthDictionary.Add("6", 0.85f);
		widthDictionary.Add("7", 0.8f);
		widthDictionary.Add("8", 0.88f);
		widthDictionary.Add("9", 0.88f);

		// The space entry lets text containing spaces resolve without a missing key.
		widthDictionary.Add(" ", 0.875f);
	}
}
