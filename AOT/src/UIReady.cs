/*
 * Runs the pre-game screen where the player picks a difficulty and steps through maps. Both
 * choices are written straight back to PlayerDataManager and MapDataBase, so what is shown always
 * matches the stored state. Start first shows the saved difficulty. It then loads the selected
 * map, which must happen before UpdateEnveriomentName reads m_mapSelected.
 */
using Multilanguage;
using TH;
using TH.DAO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIReady : UIBehaviour {
    [SerializeField]
    private TextMeshProUGUI[] m_textsDif;
    [SerializeField]
    private GameObject[] m_checkDif;
    [SerializeField]
    private Color m_colorTextActive;
    [SerializeField]
    private Color m_colorTextDisable;
    [SerializeField]
    private TextMeshProUGUI m_nameEnveriomentText;
    [SerializeField]
    private UnityEngine.UI.Image m_enveriomentIcon;
    MapData m_mapSelected;
    MapDataBase m_mapDataBase;
    /// <summary>
    /// Fetches the singleton on first use and caches it for later calls.
    /// </summary>
    protected MapDataBase mapDataBase {
        get {
            if(m_mapDataBase == null) {
                m_mapDataBase = ScriptableObjectSingleton<MapDataBase>.Instance;
            }
            return m_mapDataBase;
        }
    }

    protected override void Start() {
        base.Start();

        SelectDifOnClick((int)Singleton<PlayerDataManager>.Instance.gameDifficulty);

        m_mapSelected = mapDataBase.GetMapSelected();

        UpdateEnveriomentName();
    }

    /// <summary>
    /// The int comes from a button and is cast to GameDifficultyType with no range check. The same
    /// number is used as the highlight index, so the enum values must match the array positions.
    /// </summary>
    public void SelectDifOnClick(int difficulty) {
        Singleton<PlayerDataManager>.Instance.gameDifficulty = (GameDifficultyType)difficulty;

        SelectDifficultyUpdate(difficulty);
    }

    void SelectDifficultyUpdate(int index) {
        // Exactly one entry is active: difficulty 1 colours text 1 active and shows only check 1.
        // An index outside the array leaves every entry inactive.
        for(int i = 0; i < m_textsDif.Length; i++) {
            var isActive = i == index;
            m_textsDif[i].color = isActive ? m_colorTextActive : m_colorTextDisable;
            m_checkDif[i].SetActive(isActive);
        }
    }

    public void NextMapButtonOnClick() {
        m_mapSelected = mapDataBase.GetNextMapData(m_mapSelected);
        // The new map is stored right away, so leaving this screen keeps the choice.
        mapDataBase.SetMapSelected(m_mapSelected);

        UpdateEnveriomentName();
    }

    public void LastMapButtonOnClick() {
        m_mapSelected = mapDataBase.GetLastMapData(m_mapSelected);
        mapDataBase.SetMapSelected(m_mapSelected);

        UpdateEnveriomentName();
    }
    void UpdateEnveriomentName() {
        // Builds a localization key from the map asset's name; a map named X is looked up as
        // "global_X_lbl".
        m_nameEnveriomentText.text = LanguageManager.GetText("global_" + m_mapSelected.name + "_lbl");
        m_enveriomentIcon.sprite = m_mapSelected.mapIcon;
    }
}
