/*
 * Shows the hero's x position, floored plus one, as the score, and tints the text green once
 * GameOver is called.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour {
	public GUIText guitext;
	public GameObject hero;
	
	private bool isGameOver = false;
	void Start () {
		guitext.text = "Score: 0";
	}
	
	void Update () {
		// The text only changes past 10, so x = 12.4 shows 13. Updates stop after GameOver.
		if (Mathf.FloorToInt (hero.transform.position.x) +1 > 10 && !isGameOver) {
			guitext.text = "Score: " + (Mathf.FloorToInt (hero.transform.position.x)+1);
		}
	}
	
	public void GameOver () {
		isGameOver = true;
		guitext.material.SetColor("_Color", new Color (0, 0.75f, 0));
	}
}
