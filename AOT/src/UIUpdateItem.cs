using Multilanguage.Components.UI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds one upgrade row's fixed id and sends a value to its text, so a controller can find the row
/// by id and fill it in.
/// </summary>
public class UIUpdateItem : UIBehaviour {
    [SerializeField]
    private int m_updateId;
    [SerializeField]
    TMPStringSetting m_Text;
    public int updateId {
        get {
            return m_updateId;
        }
    }
    public void SetAttribute(object atribute) {
        m_Text.SetAttribute(atribute);
    }
}
