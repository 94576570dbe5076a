/*
 * Replaces a placeholder localization key on every XLocalize under this object, including inactive
 * ones, with the key listed for the selected character ID. It repeats this whenever the character
 * changes. Replaced components are remembered so that later switches can update them after their
 * key no longer matches the placeholder.
 */
namespace MainCharacter
{
    using UnityEngine;
    using System.Collections.Generic;
    using UnityEngine.Events;

    public class AutoReplaceUserLocKey : MonoBehaviour
    {
        [Header("Этот скрипт предназначен для автоматической")]
        [Header("замены ключа локализации в дочерних компонентах", order = 1)]
        [Header("(XLocalize) в соответствии с выбранным персонажем", order = 2)]
        [Header("указанным в переменной selectedCharacterID", order = 3)]
        [Tooltip("Укажите ключи которые нужно заменить в дочерних компонентах XLocalize")]
        [Space(50, order = 4)]
        public string findUserLocKey = "user";

        [Tooltip("Заполните список ключей которыми будет заменятся выже указанный ключ. Будет взят ключ соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey")]
        [Space(20)]
        public string[] replaceByLockKey;

        private int charId = -1;
        /// <summary>
        /// Components whose key was replaced; they are kept because after the first swap their key
        /// differs from findUserLocKey and the search below no longer finds them.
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
            // An ID outside the array or a null entry leaves all texts as they are.
            if (charId >= replaceByLockKey.Length || charId < 0 || replaceByLockKey[charId] == null)
                return;

            XLocalize[] texts = transform.GetComponentsInChildren<XLocalize>(true);
            foreach (XLocalize obj in texts)
            {
                if (obj.Key.Equals(findUserLocKey))
                {
                    obj.Key = replaceByLockKey[charId];
                    obj.LoadKey();

                    changedComponents.Add(obj);
                }
            }

            foreach (Component component in changedComponents)
            {
                if (component != null)
                {
                    (component as XLocalize).Key = replaceByLockKey[charId];
                    (component as XLocalize).LoadKey();
                }
            }
        }

        /// <summary>
        /// Re-running rescans the children, so texts added since the last run are also replaced.
        /// </summary>
        public void Refresh()
        {
            DoReplace();
        }
    }
}
