/*
 * Keeps a persistent table of scoreboardSize high scores in descending order. Each entry packs a
 * score and a 3-bit lamper ID into one int, stored under PlayerPrefs keys "Score" plus the slot
 * index. The first instance to wake becomes the static instance, loads the table and survives
 * scene loads. Any later instance destroys its own game object. InsertScore shifts lower entries
 * down, places the new score and saves the whole table.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour {

    //	Static instance of the score manager, saves us from finding the manager every time.
    public static ScoreManager instance;
	/// <summary>
	/// Fixes the table length when Awake runs. Missing keys read as 0, giving empty slots.
	/// </summary>
	public int scoreboardSize = 10;
    private LamperScore[] scores;

	//	Awake is always called before any Start functions
	void Awake()
	{
		//	We give our manager instance the correct value
        if (instance == null)
        {
            instance = this;
            scores = new LamperScore[scoreboardSize];
            for (int i = 0; i < scoreboardSize; i++)
                scores[i] = new LamperScore(PlayerPrefs.GetInt("Score" + i));

            DontDestroyOnLoad(instance);
        }
        else
            DestroyImmediate(gameObject);
	}
	
    /// <summary>
    /// Finds the first slot with a strictly lower score, shifts that slot and all below it down
    /// one, and drops the last entry. It returns the 1-based rank, or 0 if the score beats nothing.
    /// Example: for [50, 30, 10], inserting 30 lands at index 2, giving [50, 30, 30] and returning
    /// 3. Ties therefore rank below existing entries.
    /// </summary>
    public int InsertScore(int score, int lamperID)
    {
        for (int i = 0; i < scoreboardSize; i++)
        {
            if (score > scores[i].Score)
            {
                for (int j = scoreboardSize - 2; j >= i; j--)
                    scores[j + 1] = scores[j];

                scores[i] = new LamperScore(score, lamperID);
                SaveAllScores();
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the live array, not a copy.
    /// </summary>
    public LamperScore[] GetAllScores()
    {
        return scores;
    }

    public void SaveScore(int index, int wrapped)
    {
        PlayerPrefs.SetInt("Score" + index, wrapped);
    }

    /// <summary>
    /// Reads PlayerPrefs directly rather than the in-memory table.
    /// </summary>
    public LamperScore GetScore(int index)
    {
        return new LamperScore(PlayerPrefs.GetInt("Score" + index));
    }
    public void SaveAllScores()
    {
        for (int i = 0; i < scores.Length && i < scoreboardSize; i++)
        {
            SaveScore(i, scores[i].Wrapped);
        }
    }

    /// <summary>
    /// Packs an entry as the lamper ID in the top 3 bits and the score in the low 29 bits.
    /// Round-tripping requires an ID of 0 to 7 and a score below 2^29.
    /// </summary>
    public struct LamperScore
    {
        int score;
        int lamperID;
        int wrapped;
        public LamperScore(int wrapped)
        {
            this.wrapped = wrapped;
            UnwrapScore(wrapped, out score, out lamperID);
        }
        public LamperScore(int score, int lamperID)
        {
            this.score = score;
            this.lamperID = lamperID;
            wrapped = ConvertScore(score, lamperID);
        }
        public int Score
        {
            get
            {
                return score;
            }
        }
        public int LamperID
        {
            get
            {
                return lamperID;
            }
        }
        public int Wrapped
        {
            get
            {
                return wrapped;
            }
        }

        /// <summary>
        /// Example: score 5 with ID 2 becomes "010" followed by 26 zeros and "101", which is 2^30 +
        /// 5 = 1073741829. IDs 4 to 7 set the sign bit, so the stored int is negative.
        /// </summary>
        static int ConvertScore(int score, int lamperID)
        {
            string bin = System.Convert.ToString(lamperID, 2);
            bin = bin.PadLeft(3, '0');
            string strScore = System.Convert.ToString(score, 2);
            strScore = strScore.PadLeft(32, '0');
            strScore = strScore.Remove(0, 3);
            strScore = strScore.Insert(0, bin);

            return System.Convert.ToInt32(strScore, 2);
        }
        /// <summary>
        /// Convert.ToString emits the 32-bit two's-complement form of negative values, so negative
        /// packed ints still split correctly into 3 ID bits and 29 score bits.
        /// </summary>
        static void UnwrapScore(int Converted, out int score, out int lamperID)
        {
            string bin = System.Convert.ToString(Converted, 2);
            bin = bin.PadLeft(32, '0');
            string Lamper = bin.Substring(0, 3);
            string Score = bin.Substring(3, 29);

            score   = System.Convert.ToInt32(Score, 2);
            lamperID= System.Convert.ToInt32(Lamper, 2);
        }
    }
}
