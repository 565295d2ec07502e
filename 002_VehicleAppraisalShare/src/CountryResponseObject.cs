/*
 * Wraps one lexicon entry and exposes it as a country built from its id and first description, or
 * null when the entry is absent.
 */
namespace VehicleAppraisal.Share
{
    public class CountryResponseObject : BaseResponseObject
    {
        public LexiconResponseObject Lexicon { get; set; }

        public Country Country
        {
            get
            {
                // A new Country is built on each read.
                if (Lexicon != null)
                {
                    return new Country()
                    {
                        CountryId = Lexicon.Id,
                        Description = Lexicon.Lexicon.DmsDescriptions[0].Description
                    };
                }
                else
                    return null;
            }
        }
    }
}
