using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
	void Start () {}
	
	void Update () 
    {
        // Camera.main is null while no camera is tagged MainCamera, so those frames are skipped.
        if (Camera.main == null)
            return;

        // Using its own y keeps the object upright, turning it only around the vertical axis.
        transform.LookAt(new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z));
	}
}
