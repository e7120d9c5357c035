/*
 * Moves a word up the screen each frame at the shared game speed. When the word reaches height 34
 * it ends the round by setting that speed to zero. After that, the word at the top counts down and
 * raises the shared game-over flag, while every other word spawns a flash and is recycled.
 */
using UnityEngine;

public class PrefabText : MonoBehaviour {
	private const float maxSpeed = 25;
	private float SPEED;

	public PrefabFlash02 prefabFlash02;
	private float gameOverTimer;

	private void LateUpdate () {

		if(gameScript.SPEED!=0) {
			if(transform.position.y>=34) {
				gameOver();
			} else {
				// Words still below the bottom edge rise at maxSpeed 25 so they enter view
				// quickly.
				if(transform.position.y-gameScript.textHeight>=0) {
					SPEED=gameScript.SPEED;
				} else {
					SPEED=maxSpeed;
				}
				
				transform.Translate(new Vector3(0, SPEED * Time.deltaTime, 0));
			}
			
			
		} else {
			if(transform.position.y>=34) {
				startGameOverTimer();
			} else {
				Instantiate(prefabFlash02, getPosition(), Quaternion.identity);
				this.Recycle();
			}
		}
		
	}

	private void gameOver() {
		GameObject.Find("Main Camera").GetComponent<Sounds>().onLose();
		
		GetComponent<TextMesh>().fontSize=35;
		Bounds bounds = GetComponent<TextMesh>().renderer.bounds;
		
		float x = mainScript.SPACE_REAL + 19.5f;
		if(transform.position.x+bounds.size.x > x) {
			Vector3 tempPos = transform.position;
			// Shifts the text left by its overflow: a right edge at 22 against a limit of 19.5
			// moves it 2.5 units.
			tempPos.x = transform.position.x - (transform.position.x + bounds.size.x - x);
			transform.position = tempPos;
		}

		gameScript.SPEED = 0;
		gameOverTimer = 1f;
	}

	private void startGameOverTimer() {
		if(gameOverTimer!=0) {
			gameOverTimer -= Time.deltaTime;

			if(gameOverTimer <= 0 ) {
				gameScript.gameOverTimer = 1;
				gameOverTimer=0;
			}
		}
	}


	public void remove( Explosion01b explosion01b) {
		ObjectPool.Spawn(explosion01b, getPosition());
		this.Recycle();
	}


	private Vector3 getPosition() {
		Bounds bounds = GetComponent<TextMesh>().renderer.bounds;
		
		Vector3 position = transform.position;
		position.x = position.x + bounds.size.x/2;
		position.y = position.y - bounds.size.y/2;
		
		return position;
	}
}
