using UnityEngine;

/// <summary>
/// The camera is switched off in Start and drawn by hand in Update, so every frame goes through the
/// replacement shader into backBuffer.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class SelectiveBlurEffect : MonoBehaviour
{
    /// The replacement shader used to render the camera
    public Shader blurReplacementShader;

    /// The material for the blur post-process
    public Material postProcessMaterial;

    /// The amount of blur
    public float blurPower = 1.0f;

    /// A backbuffer the camera renders into
    private RenderTexture backBuffer = null;
    private RenderTexture dstRender;

    /// Reference to the camera
    public Camera cam = null;

    void Start()
    {
        cam = GetComponent<Camera>();
        backBuffer = new RenderTexture(Screen.width, Screen.height, 1, RenderTextureFormat.ARGB32);
        cam.enabled = false;
        cam.targetTexture = backBuffer;

        // Screen size is sent to the material only once, so a later window resize keeps the old
        // values.
        postProcessMaterial.SetFloat("_ScreenWidth", Screen.width);
        postProcessMaterial.SetFloat("_ScreenHeight", Screen.height);
    }

    void OnDestroy()
    {
        if (backBuffer != null)
            backBuffer.Release();
    }

    void Update()
    {
        // Each object gets the replacement subshader whose RenderType tag matches its own shader's
        // tag; objects with no match are not drawn.
        cam.RenderWithShader(blurReplacementShader, "RenderType");
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        postProcessMaterial.SetFloat("_BlurAmt", blurPower);
        Graphics.Blit(src, dest, postProcessMaterial);
        // Kept so OnGUI can draw the blurred result; it is null until OnRenderImage first runs.
        dstRender = dest;
    }
    private void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dstRender);
    }
}
