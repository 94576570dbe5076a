// Stand-in for the namespace UnityStandardAssets.Cameras (Unity Standard Assets camera rigs): the game
// only imports it (MainCharTransformToCar) and uses none of its types, so the namespace is declared empty
// but for this marker.
namespace UnityStandardAssets.Cameras
{
    internal static class CamerasNamespace
    {
    }
}
