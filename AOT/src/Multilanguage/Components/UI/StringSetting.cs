using TMPro;
using UnityEngine;

namespace Multilanguage.Components.UI
{
    /// <summary>
    /// Shows the text of its id in the current language on the TextMeshProUGUI beside it. Without an
    /// id it shows raw text (at first the label's own text).
    /// </summary>
    public class StringSetting : MonoBehaviour
    {
        [SerializeField]
        private string m_id;

        private string m_text;
        protected object[] _Attributes;
        private TextMeshProUGUI m_label;

        private TextMeshProUGUI label
        {
            get
            {
                if (m_label == null)
                {
                    m_label = GetComponent<TextMeshProUGUI>();
                }
                return m_label;
            }
        }

        void OnEnable()
        {
            Refresh();
        }

        public void SetText(string text)
        {
            m_id = null;
            m_text = text;
            _Attributes = null;
            Refresh();
        }

        public void SetId(string id)
        {
            m_id = id;
            Refresh();
        }

        /// <summary>
        /// The localized text (or raw text), formatted with the attributes when there are any.
        /// </summary>
        internal void Refresh()
        {
            if (m_text == null)
            {
                m_text = label.text ?? "";
            }
            string text = string.IsNullOrEmpty(m_id) ? m_text : LanguageManager.GetText(m_id);
            label.text = _Attributes == null ? text : string.Format(text, _Attributes);
        }
    }
}
