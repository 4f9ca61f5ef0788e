/*
 * Spins this object about its vertical axis at five degrees per second; Space toggles the spin.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour {

	private bool isRotate;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
		if(isRotate)
			transform.Rotate(Vector3.up * Time.deltaTime*5);

		if(Input.GetKeyDown(KeyCode.Space))
		{
			isRotate =!isRotate;
		}
	}
}
