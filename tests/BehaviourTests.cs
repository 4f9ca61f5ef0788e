using System.IO;
using UnityEngine;
using Xunit;

public class BehaviourTests : GameTest
{
    [Fact]
    public void AdButtonsShowTheAdsWithTheIdsSetOnAwake()
    {
        var ads = Make<adsShow>("ads");
        // No frame is needed: Awake runs inside AddComponent, so the line is already printed when
        // Make returns.
        Assert.Contains("Ads initialised: AdMob ADMOB_INTERSTITIAL_ID, Unity Ads UNITY_ADS_GAME_ID", output.ToString());
        ads.callUnityAds();
        ads.AdmobInterstital();
        Assert.Contains("Unity Ads video (UNITY_ADS_GAME_ID)", output.ToString());
        Assert.Contains("AdMob interstitial (ADMOB_INTERSTITIAL_ID)", output.ToString());
    }

    [Fact]
    public void VrAdShowsTwoSecondsAfterStart()
    {
        var ads = Make<experianceAds>("vrAds");
        ads.myObj = ads.gameObject.AddComponent<CallAdManager>();
        // Start runs in the first frame, at time 0.1, so a two-second delay falls due at 2.1; the
        // twenty frames of Run(2f) reach only 2.0, and the next frame crosses it.
        Scenes.Run(2f);
        Assert.DoesNotContain("Vast3D", output.ToString());
        Host.Frame(0.1f);
        Assert.Contains("Vast3D", output.ToString());
    }

    [Fact]
    public void SpaceTogglesAutoRotation()
    {
        var spin = Make<AutoRotation>("spin");
        Scenes.Tap(KeyCode.Space);
        // The expected angles mean 5 degrees across the first tap's frame and the ten frames after
        // it, then only 0.5 more, one 0.1 s frame's worth, across the second tap and the second
        // run.
        Scenes.Run(1f);
        Assert.Equal(5, spin.transform.eulerAngles.y, 3);
        Scenes.Tap(KeyCode.Space);
        Scenes.Run(1f);
        Assert.Equal(5.5f, spin.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void RotateTurnsItsAmountPerSecond()
    {
        var rotate = Make<RotateBehaviour>("rotate");
        rotate.RotationAmount = new Vector3(0, 90, 0);
        Scenes.Run(1f);
        Assert.Equal(90, rotate.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void LookAtFacesItsTargetOnceSet()
    {
        var look = Make<LookAtBehaviour>("look");
        Host.Frame(0.1f);
        Assert.Equal(0, look.transform.eulerAngles.sqrMagnitude);
        look.Target = new GameObject("target").transform;
        look.Target.localPosition = new Vector3(1, 1.4142135f, 1);
        Host.Frame(0.1f);
        // From the origin to (1, √2, 1), the horizontal distance is also √2, so yaw is atan2(1, 1)
        // = 45 and pitch is -atan2(√2, √2) = -45; the stub keeps the negative sign.
        Assert.Equal(45, look.transform.eulerAngles.y, 3);
        Assert.Equal(-45, look.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void LookAtCameraTurnsOnlyAboutTheVerticalAxisToTheMainCamera()
    {
        var sign = Make<LookAtCameraBehaviour>("sign");
        var camera = Make<Camera>("camera");
        camera.transform.localPosition = new Vector3(0, 5, -10);
        Host.Frame(0.1f);
        Assert.Equal(0, sign.transform.eulerAngles.sqrMagnitude);
        camera.gameObject.tag = "MainCamera";
        Host.Frame(0.1f);
        // The first frame finds no camera tagged MainCamera and leaves the sign alone. Once the
        // camera is tagged, it lies straight behind at z = -10, giving yaw atan2(0, -10) = 180 and
        // no pitch.
        Assert.Equal(180, sign.transform.eulerAngles.y, 3);
        Assert.Equal(0, sign.transform.eulerAngles.x);
    }

    [Fact]
    public void ScrollMovesTheChosenMaterialWhileEnabledAndKeepsCounting()
    {
        var scroll = Make<ScrollBehaviour>("water");
        scroll.materialIndex = 1;
        var renderer = scroll.gameObject.AddComponent<Renderer>();
        renderer.materials = new[] { new Material(), new Material() };
        Scenes.Run(1f);
        Assert.Equal(1, renderer.materials[1].GetTextureOffset("_MainTex").x, 3);
        renderer.enabled = false;
        Scenes.Run(1f);
        Assert.Equal(1, renderer.materials[1].GetTextureOffset("_MainTex").x, 3);
        renderer.enabled = true;
        Host.Frame(0.1f);
        // 2.1 is the 1 s before the pause, the 1 s while disabled and one 0.1 s frame: the offset
        // keeps growing while the renderer is off and is written back only when it is enabled.
        Assert.Equal(2.1f, renderer.materials[1].GetTextureOffset("_MainTex").x, 3);
        Assert.Equal(0, renderer.materials[0].GetTextureOffset("_MainTex").x);
    }

    static SICameraGrabber Grabber(string name, out SICameraComposer composer)
    {
        composer = Make<SICameraComposer>("composer");
        var cam = new GameObject(name);
        cam.transform.parent = composer.transform;
        cam.AddComponent<Camera>();
        return cam.AddComponent<SICameraGrabber>();
    }

    [Fact]
    public void GrabberCapturesEachIntervalFollowsResizesAndFreesItsTextures()
    {
        var grabber = Grabber("3Cam_Front", out _);
        var camera = grabber.GetComponent<Camera>();
        Assert.True(camera.targetTexture.width == Screen.width && camera.targetTexture.height == Screen.height && camera.aspect == 1);
        int captures = 0;
        grabber.result = () => captures++;
        for (int i = 0; i < 9; i++)
            Host.Frame(0.25f);
        // Nine frames of 0.25 s span 2.25 s of game time, in which exactly two capture results are
        // expected.
        Assert.Equal(2, captures);
        var old = camera.targetTexture;
        Screen.width = 800;
        Host.Frame(0.25f);
        // Screen.width is a plain field in the stub, so setting it acts as a resize; the next
        // frame must replace both textures and destroy the old one.
        Assert.True(old.destroyed && camera.targetTexture.width == 800 && grabber.screenTexture.width == 800);
        Object.Destroy(grabber.gameObject);
        // Destroy sends OnDestroy at once in the stub, so the textures are already freed here.
        Assert.True(grabber.screenTexture.destroyed && camera.targetTexture.destroyed);
    }

    [Theory]
    [InlineData("1Cam_Top", "SI_top", "texTop")]
    [InlineData("2Cam_Bottom", "SI_bottom", "texBottom")]
    [InlineData("3Cam_Front", "SI_front", "texFront")]
    [InlineData("4Cam_Right", "SI_right", "texRight")]
    [InlineData("5Cam_Left", "SI_left", "texLeft")]
    public void GrabberHandsItsNamedTextureToItsFace(string camera, string texture, string face)
    {
        var grabber = Grabber(camera, out var composer);
        Assert.Equal(texture, grabber.screenTexture.name);
        Assert.Same(grabber.screenTexture, typeof(SICameraComposer).GetField(face).GetValue(composer));
    }

    static SICameraComposer Composer()
    {
        var composer = Make<SICameraComposer>("composer");
        composer.gameObject.AddComponent<Camera>();
        composer.fisheyeMat = new Material();
        composer.cylindricalMat = new Material();
        foreach (var name in new[] { "1Cam_Top", "2Cam_Bottom", "3Cam_Front", "4Cam_Right", "5Cam_Left" })
        {
            var cam = new GameObject(name);
            cam.transform.parent = composer.transform;
            cam.AddComponent<Camera>();
            cam.AddComponent<SICameraGrabber>();
        }
        return composer;
    }

    [Fact]
    public void ComposerDrawsFiveQuadsAndSavesAScreenshotOnSpace()
    {
        Composer();
        var dir = Directory.CreateTempSubdirectory().FullName;
        // The screenshot is expected two folders above dataPath, in the temporary folder, which is
        // why dataPath is nested as game/Data.
        Application.dataPath = Path.Combine(dir, "game", "Data");
        Input.SetKey(KeyCode.Space, true);
        Host.Frame(0.1f);
        // Five faces of four vertices each give twenty GL vertices.
        Assert.Equal(20, GL.drawn.Count);
        Assert.True(File.Exists(Path.Combine(dir, "screenshot.png")));
        Assert.Contains("Saved \"screenshot.png\"", output.ToString());
    }

    [Theory]
    [InlineData(0, 0, 0.21775f, 1, 0.57f, 0.05f, "texTop", 0, 1)]
    [InlineData(1, 0, -0.219f, 1, 0.57f, 0.05f, "texBottom", 1, 0)]
    [InlineData(2, 0, 0.001f, 0.3339f, 0.6668f, 0.1f, "texFront", 0, 0)]
    [InlineData(3, -0.333333f, 0.001f, 0.3339f, 0.6668f, 0.1f, "texLeft", 0, 0)]
    [InlineData(4, 0.333333f, 0.001f, 0.3339f, 0.6668f, 0.1f, "texRight", 0, 0)]
    public void ComposerDrawsEachFaceFromItsRect(int quad, float x, float y, float w, float h, float depth, string face, int flipX, int flipY)
    {
        var composer = Composer();
        Host.Frame(0.1f);
        // Corners in drawing order around the centre (x, y) are bottom-left, top-left, top-right
        // and bottom-right; for the top face x spans -0.5 to 0.5 and y spans -0.06725 to 0.50275.
        var corners = new[] { (x - w / 2, y - h / 2), (x - w / 2, y + h / 2), (x + w / 2, y + h / 2), (x + w / 2, y - h / 2) };
        for (int i = 0; i < 4; i++)
        {
            // Quad n owns entries 4n to 4n+3 of GL.drawn, and the quads are drawn in the order
            // top, bottom, front, left, right.
            var drawn = GL.drawn[quad * 4 + i];
            Assert.Equal(corners[i].Item1, drawn.vertex.x, 4);
            Assert.Equal(corners[i].Item2, drawn.vertex.y, 4);
            Assert.Equal(depth, drawn.vertex.z);
            Assert.Same(typeof(SICameraComposer).GetField(face).GetValue(composer), drawn.texture);
            Assert.Equal((flipX, flipY), (drawn.flipX, drawn.flipY));
        }
    }
}
