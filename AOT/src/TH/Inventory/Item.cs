using UnityEngine;
using Character;

namespace TH.Inventory
{
    /// <summary>
    /// Something a character carries; it is shown while equipped.
    /// </summary>
    public class Item : MonoBehaviour
    {
        [SerializeField]
        private int m_id;
        [SerializeField]
        private float m_stock;
        [SerializeField]
        private bool m_isDefault;
        [SerializeField]
        private float m_weight;

        private CharControl m_owner;

        #region Property
        public int id { get { return m_id; } }
        public float stock { get { return m_stock; } set { m_stock = value; } }
        public bool isDefault { get { return m_isDefault; } }
        public float weight { get { return m_weight; } }
        public CharControl owner { get { return m_owner; } }
        #endregion

        /// <summary>
        /// The item goes with its owner, at its own local offset.
        /// </summary>
        public void Init(CharControl owner)
        {
            m_owner = owner;
            transform.SetParent(owner.transform, false);
        }

        public virtual void Equip()
        {
            gameObject.SetActive(true);
        }

        public virtual void Unequip()
        {
            gameObject.SetActive(false);
        }
    }
}
