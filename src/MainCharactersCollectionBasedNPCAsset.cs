/*
 * Holds the inspector-edited list of main characters, whose list index serves as the character ID,
 * each with an enable flag.
 */
using UnityEngine;
using System.Collections.Generic;

using MainCharacter;

public class MainCharactersCollectionBasedNPCAsset : MonoBehaviour
{
    [System.Serializable]
    public class MainCharacter
    {
        public string nameInNPCAsset;

        [SerializeField]
        private bool _enable = true;
        public bool Enable
        {
            get { return _enable; }
            set 
            { 
                _enable = value;
                if (onChangeCollection != null) onChangeCollection();
            }
        }
    }

    public List<MainCharacter> _characters;

    /// <summary>
    /// Static, so it fires for changes in any instance; every Enable assignment raises it, even
    /// when the value is unchanged.
    /// </summary>
    public static event System.Action onChangeCollection;

    void Start()
    {

    }

    void Update()
    {

    }
}
