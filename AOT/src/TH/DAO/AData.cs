using System;

namespace TH.DAO
{
    /// <summary>
    /// A database record.
    /// </summary>
    [Serializable]
    public abstract class AData
    {
        public int id;
    }
}
