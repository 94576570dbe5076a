/*
 * Static helpers: one tests whether a transform projects in front of a camera and inside the
 * screen; the other tests whether any listed transform lies near a point.
 */
using UnityEngine;
using System.Collections.Generic;

public class GTAUtility : MonoBehaviour
{
	//Сдесь будут статичные методы: включен ли объект в камеру
	public static bool TransformInViewport (Transform t, Camera cam)
	{
		Vector3 posCarScreen = cam.WorldToScreenPoint (t.position);
		// A positive z means the point is in front of the camera; points behind it can still map
		// to on-screen x and y.
		if (posCarScreen.z > 0 && posCarScreen.x > 0 && posCarScreen.x < Screen.width && posCarScreen.y > 0 && posCarScreen.y < Screen.height)
			return true;
		return false;
	}

	public static bool CheckSpaceIsFree (Vector3 targetPoint, float radiuse, List <Transform> listTransform)
	{
		float refSqrtMagnitute = radiuse * radiuse;
		int cont = listTransform.Count;
		for (int i = 0; i < cont; i++) {
			// Squared distances avoid a square root, and it returns true on the first transform at
			// or within the radius.
			if ((targetPoint - listTransform [i].position).sqrMagnitude <= refSqrtMagnitute)
				return true;
		}
		return false;
	}
}
