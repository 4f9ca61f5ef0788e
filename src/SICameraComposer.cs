/*
 * Draws five cube-face textures over the camera image after each render. Top and bottom are drawn
 * as screen-space quads through cylindricalMat, and front, left and right through fisheyeMat.
 * Awake sizes an offscreen texture pair to the screen. Update resizes that pair when the
 * resolution changes and saves a screenshot on Space, and OnPostRender calls DrawQuad once per
 * face.
 */
using UnityEngine;

public class SICameraComposer : MonoBehaviour
{
	public Texture2D texTop, texBottom, texFront, texRight, texLeft;
	private RenderTexture renderTexture;
	private Texture2D screenTexture;
	public Material fisheyeMat, cylindricalMat; //Materials of each projection type

	/// <summary>
	/// These are defaults only; Awake replaces both with the screen size, so Update's comparison
	/// first sees a change only after a real resize.
	/// </summary>
	int width = 2048;
	int height = 1024;

	void Start ()
	{
	}
	
	void Awake()
	{
		width = Screen.width;
		height = Screen.height;

		screenTexture = new Texture2D (width, height, TextureFormat.ARGB32, false);
		screenTexture.name = "screenTexture";
		renderTexture = new RenderTexture (width, height, 24, RenderTextureFormat.ARGB32);
		renderTexture.name = "renderTexture";
		// Random write access must be enabled before Create is called.
		renderTexture.enableRandomWrite = true;
		renderTexture.Create ();
	}
	
	void Update()
	{
		if(Screen.width != width || Screen.height != height) //Resizing if the resolution has changed
			Resize();

		if(Input.GetKeyDown(KeyCode.Space))
		{
			// The file goes two folders above the data folder; GetKeyDown fires once per press, so
			// one press saves one file.
			Application.CaptureScreenshot(Application.dataPath +"/../../screenshot.png");
			Debug.Log("Saved \"screenshot.png\" to " + Application.dataPath +"/../../");
		}
	}
	
	void OnPostRender()
	{
		//Drawing cube-mapped texture of cylinder projection
		DrawQuad(new Rect( 0, 0.217750f, 1, 0.57f ), 0.05f, texTop, cylindricalMat, false, true);
		// Each quad is centred on rect's x and y in the 0–1 space of GL.LoadOrtho; here y spans
		// -0.219 ± 0.285, which is -0.504 to 0.066.
		DrawQuad(new Rect( 0, -0.219f, 1, 0.57f ), 0.05f, texBottom, cylindricalMat, true, false);
		
		//Drawing cube-mapped texture of fisheye projection
		DrawQuad(new Rect( 0, 0.001f, 0.3339f, 0.6668f ), 0.1f, texFront, fisheyeMat, false, false);
		DrawQuad(new Rect( -0.333333f, 0.001f, 0.3339f, 0.6668f ), 0.1f, texLeft, fisheyeMat, false, false);
		DrawQuad(new Rect( 0.333333f, 0.001f, 0.3339f, 0.6668f ), 0.1f, texRight, fisheyeMat, false, false);
	}
	
	void DrawQuad(Rect rect, float depth, Texture2D texture, Material mat, bool flipX, bool flipY)
	{
		GL.PushMatrix();

		if(mat != null)
		{
			mat.SetTexture("_MainTex", texture);
			// Both flags are written on every call because the material is shared between quads;
			// the top quad leaves flipY at 1, so the bottom quad must reset it.
			if(flipX) mat.SetInt("flipX", 1); else mat.SetInt("flipX", 0);
			if(flipY) mat.SetInt("flipY", 1); else mat.SetInt("flipY", 0);
			mat.SetPass(0);
		}

		GL.LoadOrtho();
		GL.Begin(GL.QUADS);

		GL.TexCoord2(0, 0); GL.Vertex3(rect.x-rect.width/2.0f, rect.y-rect.height/2.0f, depth);
		GL.TexCoord2(0, 1); GL.Vertex3(rect.x-rect.width/2.0f, rect.y+rect.height/2.0f, depth);
		GL.TexCoord2(1, 1); GL.Vertex3(rect.x+rect.width/2.0f, rect.y+rect.height/2.0f, depth);
		GL.TexCoord2(1, 0); GL.Vertex3(rect.x+rect.width/2.0f, rect.y-rect.height/2.0f, depth);

		GL.End();
		GL.PopMatrix();
	}
	
	protected void Resize()
	{
		//This function is resizing the textures if resolution has changed.
		
		width = Screen.width;
		height = Screen.height;
		
		if(screenTexture != null) screenTexture.Resize(width,height); else screenTexture = new Texture2D (width, height, TextureFormat.ARGB32, false);
		if(renderTexture != null) //For resizing the render textures we need to destroy them then recreate them again
		{
			Destroy(renderTexture);
			renderTexture = new RenderTexture (width, height, 24, RenderTextureFormat.ARGB32);
			renderTexture.name = "renderTexture";
			renderTexture.enableRandomWrite = true;
			renderTexture.Create ();
		}
		else
		{
			renderTexture = new RenderTexture (width, height, 24, RenderTextureFormat.ARGB32);
			GetComponent<Camera>().targetTexture = renderTexture;
		}
	}
}
