/*
 * The explosion left where a typed word was: goes back to its pool after half a second.
 */
using UnityEngine;

public class Explosion01b : MonoBehaviour {
	private float time = 0;

	private void Update () {
		time += Time.deltaTime;
		if (time >= 0.5f) {
			time = 0;
			this.Recycle();
		}
	}
}
