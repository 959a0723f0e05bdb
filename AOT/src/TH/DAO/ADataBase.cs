using System.Collections.Generic;
using UnityEngine;

namespace TH.DAO
{
    /// <summary>
    /// A database asset: its records, found by id.
    /// </summary>
    public abstract class ADataBase<T, TData> : ScriptableObjectSingleton<T> where T : ScriptableObject where TData : AData
    {
        [SerializeField]
        protected List<TData> m_data = new List<TData>();

        public virtual TData GetDataById(int id)
        {
            return m_data.Find(x => x.id == id);
        }
    }
}
