/*
 * Turns an age-gate string into a numeric rating code: 17 becomes 6, anything above 17 becomes 7,
 * and other numbers pass through unchanged.
 */
namespace MIVEVEX.Xbox.Data.Helpers
{
    public static class RatingAdapter
    {
        private const int MatureRating = 6;
        private const int AdultsOnlyRating = 7;

        public static int AdaptRating(string ageGate)
        {
            int retVal = -1;

            if (!string.IsNullOrEmpty(ageGate))
            {
                // Non-numeric text yields 0, because a failed TryParse still overwrites retVal;
                // only null or empty input keeps -1.
                int.TryParse(ageGate, out retVal);

                if (retVal == 17)
                    return MatureRating;

                if (retVal > 17)
                    return AdultsOnlyRating;
            }

            return retVal;
        }

    }
}
