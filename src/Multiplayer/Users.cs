/*
 * Keeps a simulated daily leaderboard of 100 generated players around the real player, whose score
 * is their XP. The Instance getter creates the single object and loads the saved top from
 * PlayerPrefs, generating a new one when none is stored. GenerateTop draws a random place for the
 * player, spreads scores along a cubic curve through that place, picks unique random nicknames and
 * derives levels from the XP thresholds. ChangeTop later raises every score at random, in
 * proportion to how far the player's XP has moved, and re-sorts the list.
 */
using System.Collections.Generic;
using System.Text;
using System;
using MiniJSON;
using UnityEngine;

namespace Multiplayer
{
	public class Users
	{


		string nameBD = "usernames";

		/// <summary>
		/// These are the inclusive bounds of the random place given to the player, 25 to 75.
		/// </summary>
		int lowLimitForRealPlayer = 25;
		int highLimitForRealPlayer = 75;
		/// <summary>
		/// Holds the player's index in the generated top; it stays 5 until CalculateTopOnlyScore
		/// draws a place.
		/// </summary>
		int currentPositionRealPlayer = 5;
		/// <summary>
		/// Holds the player's XP at load time or at the last ChangeTop, which scales its random
		/// increase by the distance from this value.
		/// </summary>
		int oldScoreRealUser = 0;
		int countTopPlayers = 100;

		/// <summary>
		/// These static caches for GetCurrentScore are shared by every instance.
		/// </summary>
		static List<int> currentScore = null;
		static int position;
		// Описывает группу пользователей
		public enum Period
		{
			DAY, WEEK, ALL, DEBUG
		}

		static Users instance;

		public static Users Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Users();
					instance.LoadTopUsers(Period.DAY);
				}

				return instance;
			}

        }

        public List<User> currentUsers;
		System.Random randomizer = new System.Random();

		public static int LevelRealUser
		{
			get {
                try
                {
                    return AchievementsManager.CurrentLvl + 1;
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                    return 0;
                }
            }
		}

		public static string NickNameRealUser
		{
			get { return AppInfo.Instance.PlayerName; }
		}

		public static int ScoreRealUser
		{
			get { return AchievementsManager.CurrentXP; }
		}

		public int PositionRealUser
		{
			get { return currentPositionRealPlayer; }
		}

		// Имея значение очков игрока
        // подсчитывает возможное распределение в топе
        public List<int> GetCurrentScore(int score, out int position)
        {
            // Only the first call computes; later calls ignore score and return the cached list
            // and place. CalculateTopOnlyScore overwrites the 55 set just before.
            if(currentScore == null)
            {
                Users.position = 55;
                currentScore = CalculateTopOnlyScore(score, out Users.position);
            }
            position = Users.position;
            return currentScore;
        }

        // Генерация списка пользователей
        // количество пользователей императорски задано в 100
        public void GenerateTop()
		{
			// 1 Подсчитать очки для топа
            List<int> score = CalculateTopOnlyScore((int)(1.10 * ScoreRealUser), out currentPositionRealPlayer);

			List<string> users = GenerateUsers(countTopPlayers);
			List<int> level = CalculateLevel(LevelRealUser, currentPositionRealPlayer);
			
			currentUsers = new List<User>();
			for (int i = 0; i < countTopPlayers; i++)
				currentUsers.Add(new User(users[i], score[i], level[i]));
			// Replaces the CalculateLevel estimate with the lowest level i whose threshold exceeds
			// the score, which matches LevelRealUser's numbering. Example: with thresholds of 100
			// and 250 for levels 1 and 2, a score of 180 gets level 2. A score at or above every
			// threshold keeps its earlier level.
			foreach (User u in currentUsers)
			{
				for(int i = AchievementsManager.PlayerLevels.Length - 1; i > 0 ; i--)
					if (u.score < AchievementsManager.PlayerLevels[i])
						u.level = i;
			}
			SaveTopUsers(Period.DAY);
		}

		/// <summary>
		/// Lowers the level by one for each 15 places below the player and raises it by one for
		/// each 15 above, never going under 0. Example: level 10 at place 40 gives level 8 at index
		/// 10 and level 12 at index 70.
		/// </summary>
		List<int> CalculateLevel(int levelRealPlayer, int positionRealPlayer)
		{
			List<int> result = new List<int>();

			for (int i = 0; i < currentPositionRealPlayer; i++)
				result.Add(Math.Max(levelRealPlayer - Math.Abs(positionRealPlayer - i) / 15, 0));

			for (int i = currentPositionRealPlayer; i < countTopPlayers; i++)
				result.Add(Math.Max(levelRealPlayer + Math.Abs(positionRealPlayer - i) / 15, 0));

			return result;
		}

        // Алгоритм подсчета очков
        // Вынесен отдельно, с целью не перетаскивать все очки, а только вычислить свое место
        public List<int> CalculateTopOnlyScore(int score, out int position)
        {
            List<int> result = new List<int>();

            currentPositionRealPlayer = randomizer.Next(lowLimitForRealPlayer, highLimitForRealPlayer + 1);
            position = currentPositionRealPlayer;
            
            double r1 = score / DistributionFunc(currentPositionRealPlayer),
                r2 = score / DistributionFunc(currentPositionRealPlayer);

            for (int i = 0; i < currentPositionRealPlayer; i++)
                result.Add(Math.Max(0, (int)Math.Ceiling(r2 * DistributionFunc(i))));    // Для первой части топа

            for (int i = currentPositionRealPlayer; i < countTopPlayers; i++)           // Для второй части топа
                if (r1 == 0)
                    result.Add(Math.Max(0, (int)Math.Ceiling(DistributionFunc(i - currentPositionRealPlayer + 1))));    // Это случай, когда очков у игрока нет
                else
                    result.Add(Math.Max(0, (int)Math.Ceiling(r1 * DistributionFunc(i))));    // Основной алогоритм для второй части топа


            return result;
        }

        // Формула распределения очков
        double DistributionFunc(double x)
		{
			// The cubic is negative at x = 0 and 1, which the callers clamp to 0.
			return x * x * x + 2 * x * x - 10;
		}

		// Рандомное изменение значений топа
		public void ChangeTop(Period typePeriod = Period.DAY)
		{
			// Each user gains between 0 and 2 * delta - 1 points. The level is reset to 99 first,
			// so a score past every threshold keeps the top level.
			int delta = Math.Abs(ScoreRealUser - oldScoreRealUser);
			if (delta == 0)
				return;


			foreach (User u in currentUsers)
			{
				u.score += randomizer.Next(0, 2 * delta);
				u.level = 99;
				for (int i = AchievementsManager.PlayerLevels.Length - 1; i > 0; i--)
					if (u.score < AchievementsManager.PlayerLevels[i])
						u.level = i;
			}
			// Сортируем топ
			currentUsers.Sort((x,y) => x.score > y.score ? 1 : (x.score < y.score ? -1 : 0));
			oldScoreRealUser = ScoreRealUser;
		}

		public void CalculateXPCurrentLVL()
		{
			for(int i = AchievementsManager.PlayerLevels.Length - 1; i >= 0; i--)
			{}
        }

		/// <summary>
		/// Reads indexes up to countTopPlayers - 1, so currentUsers must hold at least that many
		/// entries.
		/// </summary>
		public int GetCurrentPositionRealPlayer()
		{
			// Scans from the top for the highest index whose score does not exceed the player's
			// XP. If there is none, it falls back to 0, the lowest place.
			for (int i = countTopPlayers - 1; i >= 0; i--)
				if (currentUsers[i].score <= ScoreRealUser)
					return i;

			return 0;
		}

		public void ResetTop(Period typePeriod = Period.DAY)
		{
		}

		#region Users

		/// <summary>
		/// Randomly generates the users. Count > 0
		/// </summary>
		/// <returns>The users.</returns>
		/// <param name="count">Count.</param>
		List<string> GenerateUsers(int count = 10)
		{
			TextAsset asset = Resources.Load(nameBD) as TextAsset;
			var dict = Json.Deserialize(asset.text) as Dictionary<string, object>;
			List<System.Object> names_json = dict["username"] as List<System.Object>;

			List<string> result = new List<string>();

			// count must be between 1 and the number of names, or GetRandomUniqNicks never
			// finishes.
			var check = GetRandomUniqNicks(count, names_json.Count);
			foreach (int i in check)
				result.Add((string)names_json[i]);

			return result;
		}

		// Метод для проверки нескольких ников. Если их мало, можно сделать один раз, и больд не проверять
		List<int> GetRandomUniqNicks(int count, int maxValue)
		{
			List<int> result = new List<int>();
			System.Random randomizer = new System.Random();

			bool flag = false;
			while (!flag)
			{
				var pre = randomizer.Next(maxValue);
				int test = result.FindIndex(res => pre == res);
				if (test == -1)
				{
					result.Add(pre);
					if (result.Count == count)
						flag = true;
				}
			}
			
			return result;
		}

		List<int> GetFirstUniqNicks(int count, int maxValue)
		{
			List<int> result = new List<int>();

			for (int i = 0; i < count && i < maxValue; i++)
				result.Add(i);

			return result;
		}

        // Сохранение полученного топа из запоминая последнее значение очков
        bool SaveTopUsers(Period period = Period.DAY)
		{
			List<Dictionary<string, object>> newDictionary = new List<Dictionary<string, object>>();

			foreach (User u in currentUsers)
				newDictionary.Add(u.ToDictionary());

			string newUsers = Json.Serialize(newDictionary);
			// The keys end in the period name, so each Period keeps its own top, score and save
			// time.
			PlayerPrefs.SetString("Multiplayer_Top_" + period.ToString(), newUsers);
			PlayerPrefs.SetInt("Multiplayer_USER_" + period.ToString(), ScoreRealUser);
			PlayerPrefs.SetString("Multiplayer_Top_Time" + period.ToString(), DateTime.Now.ToString());
			PlayerPrefs.Save();
			
			return true;
		}

		// Загрузка полученного топа из запоминая последнее значение очков
		void LoadTopUsers(Period period = Period.DAY)
		{
			string userJson = PlayerPrefs.GetString("Multiplayer_Top_" + period.ToString(), "[]");
			// Defaulting to the current XP makes the first ChangeTop after a fresh start return
			// without changes.
			oldScoreRealUser = PlayerPrefs.GetInt("Multiplayer_USER_" + period.ToString(), ScoreRealUser);
			List<System.Object> users = Json.Deserialize(userJson) as List<System.Object>;

			currentUsers = new List<User>();
			foreach (var u in users)
			{
				if (!(u is Dictionary<string, object>))
					Debug.Log("NULL");
				currentUsers.Add(new User(u as Dictionary<string, object>));
			}

			// An empty or missing saved top triggers generation, which also saves the new top.
			if (currentUsers.Count < 1)
				GenerateTop();
        }

		#endregion Users

		public string GetPlayer()
		{
			return GenerateUsers(1)[0];
		}

		public List<string> GetPlayers(int count)
		{
			return GenerateUsers(count);
		}

		public List<string> GetTopPlayer(int count, Period period = Period.DAY)
		{
			List<string> result = new List<string>();

			return result;
		}

		public void CalculateTop()
		{
		}

	}
}
