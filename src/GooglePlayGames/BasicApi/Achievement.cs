namespace GooglePlayGames.BasicApi
{
    using System;

    /// <summary>
    /// A data class encapsulating the properties of an achievement.  Achievements
    /// can either be STANDARD or INCREMENTAL.  To check an achievement IsIncremental
    /// should be checked.
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// Plain data record. Its fields default to empty or zero until filled in.
        /// </summary>
        public string Id = string.Empty;

        public bool IsIncremental = false;

        public bool IsRevealed = false;

        public bool IsUnlocked = false;

        /// <summary>
        /// The step fields are only meaningful for incremental achievements.
        /// </summary>
        public int CurrentSteps = 0;

        public int TotalSteps = 0;

        public string Description = string.Empty;

        public string Name = string.Empty;

        /// <summary>
        /// Returns a string representation of this achievement.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Formats the fields in a single line for logging. Incremental or standard is printed
            // as the type.
            return string.Format(
                    "[Achievement] id={0}, name={1}, desc={2}, type={3}, " +
                    " revealed={4}, unlocked={5}, steps={6}/{7}",
                    Id, Name, Description, IsIncremental ? "INCREMENTAL" : "STANDARD",
                    IsRevealed, IsUnlocked, CurrentSteps, TotalSteps);

        }
    }
}
