/*
 * The flash left where a word went when the game was lost: destroys itself after half a second.
 */
using UnityEngine;

public class PrefabFlash02 : MonoBehaviour {
	private float time = 0;

	private void Update () {
		time += Time.deltaTime;
		if (time >= 0.5f)
			Destroy(gameObject);
	}
}
