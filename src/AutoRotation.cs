using UnityEngine;

public class AutoRotation : MonoBehaviour {

	private bool isRotate;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if(isRotate)
			transform.Rotate(Vector3.up * Time.deltaTime*5);

		// Key presses are polled in FixedUpdate, so a press on a frame with no physics step can be
		// missed.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			isRotate =!isRotate;
		}
	}
}
