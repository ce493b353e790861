namespace SG
{
    public enum PoolInflationType
    {
        /// <summary>
        /// INCREMENT is 0, so it is the default growth rule.
        /// </summary>
        INCREMENT,  // Add one new element to the pool 
        DOUBLE  // double the number of elements in the pool
    }
}
