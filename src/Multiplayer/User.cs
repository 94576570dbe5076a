/*
 * Represents one leaderboard entry with a name, score and level. It is built either from values or
 * from a dictionary parsed from JSON, and ToDictionary turns it back into such a dictionary. Both
 * constructors validate the data and throw on bad values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Multiplayer
{
	public class User
	{
        public string name = string.Empty;
        public int score = -1;
        public int level = -1;

        string keyName = "name";
        string keyScore = "score";
        string keyLevel = "level";

        // Пользователь с данными
        public User (string name, int score, int level)
		{
            this.name = name;
            this.score = score;
            this.level = level;
            UserValidation();
		}

        // Пользователь из формы данных
        public User(Dictionary<string, object> data)
        {
            if (data.ContainsKey(keyName))
                name = (string)data[keyName];
            if (data.ContainsKey(keyScore))
                score = (int)(long)data[keyScore];
            if (data.ContainsKey(keyLevel))
                level = (int)((long)data[keyLevel]);

            UserValidation();
        }

        // Проверка на корректность
        void UserValidation()
        {
            if (string.IsNullOrEmpty(name))
                throw new System.Exception("invalid name");
            if (score < 0)
                throw new System.Exception("invalid scope");
            if (level < 0)
                throw new System.Exception("invalid level");
        }

        // Получить объекнт в виде словаря
        public Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>();

            result.Add(keyName, name);
            result.Add(keyScore, score);
            result.Add(keyLevel, level);

            return result;
        }
    }
}
