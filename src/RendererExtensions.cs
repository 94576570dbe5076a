/*
 * Tests whether a renderer's bounding box meets a camera's view frustum. Occlusion is not
 * considered.
 */
using UnityEngine;

public static class RendererExtensions {
 public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
  Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
  return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
 }
}
