namespace SolvoRo.Fundament
{
    /// <summary>
    /// Clone returns object, matching the ICloneable shape. Klonuj is the typed counterpart, and
    /// implementers are expected to return the same kind of copy from both.
    /// </summary>
    public interface IKlonowalny<T>
    {
        #region Metody
        /// <summary>
        /// Wykonuje tylko obowiązkową metodę Clone dla interfejsu
        /// </summary>
        object Clone();

        /// <summary>
        /// Wykonuje Clone oraz rzutuje obiekt do właściwego typu
        /// </summary>
        /// <returns>Rzutuje obiekt wynikowy na dany obiekt</returns>
        T Klonuj();

        #endregion Metody
    }

}
