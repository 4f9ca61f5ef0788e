/*
 * Renders the attached camera into an off-screen texture sized to the screen and, roughly every
 * updateWait seconds, copies those pixels into a readable RGB texture, then invokes the result
 * callback. Based on the object's name, the texture is named and handed to a parent
 * SICameraComposer as one of five views. Update rebuilds both textures whenever the screen size
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Camera))]
public class SICameraGrabber : MonoBehaviour {

	public Texture2D screenTexture;
	private RenderTexture renderTexture;
	public Action result;
	private float time;
	public float updateWait = 1f;
	
	private int width = 1024;
	private int height = 1024;
	/// <summary>
	/// Sizes both textures to the current screen but forces the camera's aspect to 1, so the view
	/// stays square whatever the texture's shape.
	/// </summary>
	void Awake()
	{
		width = Screen.width;
		height = Screen.height;
		screenTexture = new Texture2D (width, height, TextureFormat.RGB24, false);
		if(this.gameObject.name == "1Cam_Top")
		{
			screenTexture.name = "SI_top";
		}
		if(this.gameObject.name == "2Cam_Bottom")
		{
			screenTexture.name = "SI_bottom";
		}
		if(this.gameObject.name == "3Cam_Front")
		{
			screenTexture.name = "SI_front";
		}
		if(this.gameObject.name == "4Cam_Right")
		{
			screenTexture.name = "SI_right";
		}
		if(this.gameObject.name == "5Cam_Left")
		{
			screenTexture.name = "SI_left";
		}

		renderTexture = new RenderTexture (width, height, 24);
		renderTexture.wrapMode = TextureWrapMode.Clamp;
		GetComponent<Camera>().targetTexture = renderTexture;
		GetComponent<Camera> ().aspect = 1f;
			
		var cameraComposer = gameObject.GetComponentInParent<SICameraComposer>();
		if (cameraComposer != null) {
			if(this.gameObject.name == "1Cam_Top")
			{
				cameraComposer.texTop = screenTexture;
			}
			if(this.gameObject.name == "2Cam_Bottom")
			{
				cameraComposer.texBottom = screenTexture;
			}
			if(this.gameObject.name == "3Cam_Front")
			{
				cameraComposer.texFront = screenTexture;
			}
			if(this.gameObject.name == "4Cam_Right")
			{
				cameraComposer.texRight = screenTexture;
			}
			if(this.gameObject.name == "5Cam_Left")
			{
				cameraComposer.texLeft = screenTexture;
			}
		}
	}
    void Update()
    {
        // Checked every frame; any change in screen width or height reallocates the textures
        // through Resize.
        if (Screen.width != width || Screen.height != height)
        {
            Resize();
        }
    }

	void OnPostRender () {
	
		time += Time.deltaTime;
		
		if (time > updateWait) { 
			Take();
			if (result != null)
				result();
			// Subtracting instead of zeroing keeps the overshoot: with updateWait 1 and time 1.02,
			// the next capture comes 0.98 seconds later. At most one capture happens per frame.
			time -= updateWait;
		}
	}

	protected void Resize () { 
		width =Screen.width; height =Screen.height;
		if (screenTexture != null) { 
			screenTexture.Resize (width, height);
		} else { 
			screenTexture = new Texture2D (width, height, TextureFormat.RGB24, false);
		}

		
		if(renderTexture != null) { 
			Destroy (renderTexture);
			
			renderTexture = new RenderTexture (width, height, 24);
			GetComponent<Camera> ().targetTexture = renderTexture;
		} else { 
			renderTexture = new RenderTexture (width, height, 24);
			GetComponent<Camera> ().targetTexture = renderTexture;
		} 
		
	}
	protected void Take () { 
		
		// Runs from OnPostRender, so ReadPixels copies from the camera's active render texture;
		// Apply then uploads the copied pixels to the GPU.
		screenTexture.ReadPixels (new Rect (0, 0, width, height), 0, 0, false);
		screenTexture.Apply ();
	}

	void OnDestroy () {

		Destroy (renderTexture);
		Destroy (screenTexture);
		result = null;
	}
}
