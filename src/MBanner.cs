/*
 * Banner size taken from the shorter screen side, with height 5/32 of width (1080 gives 168.75).
 * Both are zero until resize runs.
 */
using UnityEngine;

public class MBanner
{
	private static float _width;
	private static float _height;

	public static float width{
		get{
			return _width;
		}
	}

	public static float height{
		get{
			return _height;
		}
	}

	public static void resize ()
	{
		_width=Mathf.Min(Screen.width,Screen.height);
		_height=(_width/32f)*5f;
	}
}
