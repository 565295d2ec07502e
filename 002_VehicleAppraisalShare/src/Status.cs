/*
 * Status record that ties an Id to a LexiconId and its Lexicon.
 */
namespace VehicleAppraisal.Share
{
    public class Status
    {
        public int Id { get; private set; }

        public int LexiconId { get; private set; }

        public virtual Lexicon Lexicon { get; private set; }

    }
}
