using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
	void Start () {}
	
	void Update () 
    {
        // Camera.current can be null outside camera rendering, so those frames are skipped.
        if (Camera.current == null)
            return;

        // Using its own y keeps the object upright, turning it only around the vertical axis.
        transform.LookAt(new Vector3(Camera.current.transform.position.x, transform.position.y, Camera.current.transform.position.z));
	}
}
