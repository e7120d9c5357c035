/*
 * Fits GUI drawn for a 1080 by 1920 layout to any screen, centred with uniform scale. BeginGUI
 * pushes the current GUI.matrix and EndGUI pops it back, so calls must pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUISizer {

	public static float WIDTH = 1080.0f;
	public static float HEIGHT = 1920.0f;
	
	static List<Matrix4x4> stack = new List<Matrix4x4>();
	 
	public static void BeginGUI () {
		stack.Add(GUI.matrix);
		Matrix4x4 matrix = new Matrix4x4();

		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float screenRatio = screenWidth / screenHeight;
		
		float scale = 1;
		Vector3 offset = Vector3.zero;
		
		// Narrower screens fit the width: a 1080 by 2400 screen gives scale 1 and offset.y 240.
		if (screenRatio < (WIDTH / HEIGHT)) {
			scale = Screen.width / WIDTH;
			offset.y += (Screen.height - (HEIGHT * scale)) * 0.5f;
		} else {
			scale = Screen.height / HEIGHT;
			offset.x += (Screen.width - (WIDTH * scale)) * 0.5f;
		}
		
		matrix.SetTRS(offset, Quaternion.identity, Vector3.one * scale);
		GUI.matrix *= matrix;
	}
	public static void EndGUI(){
		GUI.matrix = stack[stack.Count - 1];
		stack.RemoveAt(stack.Count - 1);
	}
}
