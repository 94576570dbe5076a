/*
 * Puts the selected character's sprite on child Images, including inactive ones, that show a
 * placeholder sprite, and redoes this on every character change. The replacement goes into
 * overrideSprite. Changed Images are kept in a list so later switches reach them after the
 * placeholder no longer matches.
 */
namespace MainCharacter
{
    using UnityEngine;
    using System.Collections.Generic;
    using UnityEngine.UI;

    public class AutoReplaceUserSprite : MonoBehaviour
    {
        [Header("Этот скрипт предназначен для автоматической")]
        [Header("замены спрайтов в дочерних компонентах", order = 1)]
        [Header("в соответствии с выбранным персонажем", order = 2)]
        [Header("указанным в переменной selectedCharacterID", order = 3)]
        [Tooltip("Укажите имя спрайтов которые нужно заменить в дочерних компонентах (по умолчанию - user)")]
        [Space(50, order = 4)]
        public string findUserSpriteName = "user";

        [Tooltip("Либо укажите спрайты которые необходимо будет заменить в дочерних компонентах (необязательно)")]
        public Sprite findUserSprite;

        [Tooltip("Заполните список спрайтов которыми будет заменятся выже указанный спрайт. Будет взят спрайт соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey")]
        [Space(20)]
        public Sprite[] replaceBySprites;

        private int charId = -1;
        /// <summary>
        /// Images already given a replacement; the final loop reassigns all of them to the current
        /// character's sprite.
        /// </summary>
        private List<Component> changedComponents = new List<Component>();


        void Start()
        {
            StaticParams.onCharChanged += DoReplace;
            DoReplace();
        }

        void OnDestroy()
        {
            StaticParams.onCharChanged -= DoReplace;
        }

        private void DoReplace()
        {
            charId = StaticParams.GetCharID();
            // Nothing changes if the ID has no slot in replaceBySprites or its slot is empty.
            if (charId >= replaceBySprites.Length || charId < 0 || replaceBySprites[charId] == null)
                return;

            Image[] images = transform.GetComponentsInChildren<Image>(true);
            foreach (Image obj in images)
            {
                // Without a reference sprite, the match compares the name of the Image's sprite
                // field with findUserSpriteName. With one, it compares the name of its
                // overrideSprite with the reference's name, so distinct sprite objects sharing
                // that name also match.
                if (findUserSprite == null)
                {
                    if (obj.overrideSprite && obj.sprite.name.Equals(findUserSpriteName))
                    {
                        obj.overrideSprite = replaceBySprites[charId];

                        changedComponents.Add(obj);
                    }
                }
                else
                {
                    if (obj.overrideSprite && obj.overrideSprite.name.Equals(findUserSprite.name))
                    {
                        obj.overrideSprite = replaceBySprites[charId];

                        changedComponents.Add(obj);
                    }
                }

            }

            foreach (Component component in changedComponents)
            {
                if (component != null)
                    (component as Image).overrideSprite = replaceBySprites[charId];
            }
        }

        public void Refresh()
        {
            DoReplace();
        }
    }
}
