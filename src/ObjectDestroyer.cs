/*
 * Destroys each listed GameObject when this component is destroyed, so their lifetime ends with
 * this one's.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    [SerializeField] private GameObject[] _gameObjects = new GameObject[0];

    private void OnDestroy()
    {
        for (int i = 0; i < _gameObjects.Length; i++)
        {
            Destroy(_gameObjects[i]);
        }
    }
}
