/*
 * Screen tutorial that adds nothing to ScreenTutorial; its Start and Update are empty.
 */
using UnityEngine;

public class MatchOpponentTutorial : ScreenTutorial
{
	void Start () {
	
	}
	
	void Update () {
	
	}
}
