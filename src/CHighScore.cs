/*
 * One high-score entry, XML-serialized inside Globals.HighScores; Clone returns a shallow
 * memberwise copy.
 */
using System;

namespace JaltaVia
{
    [Serializable]
    public class CHighScore
    {
        public string Gamertag = "";
        public int TimeHours;
        public int TimeMinutes;
        public int TimeSeconds;
        public int Score;

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
