/*
 * Copies pixels from the active render target into new RGB24 textures without mipmaps. Apply
 * uploads the copy, so each result can be drawn right away.
 */
using UnityEngine;

public static class ScreenShotHelper{


	public static Texture2D TakeScreenShot()
    {

        int h = Screen.height;
        int w = Screen.width;

        Texture2D texture = new Texture2D(w, h, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, w, h), 0, 0);

        texture.Apply();


        return texture;

    }


	public static Texture2D TakeScreenShot( Rect rect)
	{

		
		// Sizes are truncated to int, and pixels are read from rect's position but written at
		// texture origin 0,0.
		int w = (int)rect.width;
		int h = (int)rect.height;


		Texture2D texture = new Texture2D(w, h, TextureFormat.RGB24, false);

		// Read screen contents into the texture
		texture.ReadPixels(rect, 0, 0);

		texture.Apply();

		return texture;

	}

	public static Texture2D TakeScreenShot( float portion_x, float portion_y)
	{
		
		
		// Portions scale the bottom-left region; 0.5 and 0.5 on 1920x1080 capture 960x540.
		int w = (int)(Screen.width * portion_x);
		int h = (int)(Screen.height * portion_y);
		
		
		Texture2D texture = new Texture2D(w, h, TextureFormat.RGB24, false);

		texture.ReadPixels(new Rect(0, 0, w, h), 0, 0);

		texture.Apply();

		return texture;

	}


}
