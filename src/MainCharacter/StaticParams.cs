/*
 * Stores the selected character ID in PlayerPrefs and raises onCharChanged after each change, so
 * that listeners such as QuestTrackDown can find the Player-tagged hero again.
 */
using System;
using UnityEngine;

namespace MainCharacter
{
    public class StaticParams
    {
        public static event Action onCharChanged;

        private const string selectedCharacterIDKey = "selectedCharacterID";

        public static int GetCharID()
        {
            // Returns -1 when no ID has been saved yet.
            return PlayerPrefs.GetInt(selectedCharacterIDKey, -1);
        }

        public static void SetCharID(int i)
        {
            PlayerPrefs.SetInt(selectedCharacterIDKey, i);
            if (onCharChanged != null)
                onCharChanged();
        }
    }
}
