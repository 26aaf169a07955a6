/*
 * Holds one process-wide flag that defaults to true; instances carry no state of their own.
 */
namespace SolvoRo.Fundament
{
    public class UstawieniaSrodowiska
    {
        #region Constructors
        public UstawieniaSrodowiska()
        {
        }

        /// <summary>
        /// Static, so setting it changes the value seen by all callers at once.
        /// </summary>
        public static bool CzyPoModernizacji { get; set; } = true;
        #endregion
    }
}
