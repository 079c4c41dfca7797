/*
 * Rescales a Texture2D on the GPU. _gpu_scale draws the source into a temporary RenderTexture of
 * the target size and leaves it as the render target. Each caller then reads the pixels back from
 * RenderTexture.active and releases it, so that read-back must follow _gpu_scale directly. scaled
 * returns a new texture, while scale resizes and re-uploads the given one in place.
 */
using UnityEngine;

public class TextureScaler
{
    public static Texture2D scaled(Texture2D src, int width, int height, FilterMode mode = FilterMode.Trilinear)
    {
        Rect texR = new Rect(0, 0, width, height);
        _gpu_scale(src, width, height, mode);

        //Get rendered data back to a new texture
        Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, true);
        result.Resize(width, height);
        // ReadPixels copies from the currently active render texture, which is the one left active
        // by _gpu_scale.
        result.ReadPixels(texR, 0, 0, true);
        RenderTexture rtt = RenderTexture.active;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rtt);
        return result;
    }

    public static void scale(Texture2D tex, int width, int height, FilterMode mode = FilterMode.Trilinear)
    {
        Rect texR = new Rect(0, 0, width, height);
        _gpu_scale(tex, width, height, mode);
        tex.Resize(width, height);
        tex.ReadPixels(texR, 0, 0, true);
        RenderTexture rtt = RenderTexture.active;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rtt);
        // Uploads the read-back pixels and mipmaps so the in-place change reaches the GPU.
        tex.Apply(true);
    }

    static void _gpu_scale(Texture2D src, int width, int height, FilterMode fmode)
    {
		// The filter mode set on the source decides how it is sampled while being drawn at the new
		// size.
		src.filterMode = fmode;
        src.Apply(true);

        RenderTexture rtt = RenderTexture.GetTemporary(width, height, 32);

        //Set the render texture as render target
        Graphics.SetRenderTarget(rtt);

        // Maps the unit square to the whole target, so Rect(0,0,1,1) fills it whatever the width
        // and height.
        GL.LoadPixelMatrix(0, 1, 1, 0);

        // Clear back bufer;
        GL.Clear(true, true, new Color(0, 0, 0, 0f));

        //Draw a texture full-screen without stretching
        Graphics.DrawTexture(new Rect(0, 0, 1, 1), src);
    }
}
