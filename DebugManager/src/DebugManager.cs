/*
 * A debug menu host that keeps one persistent copy across scenes, reveals a hidden debug button
 * after a tap sequence on the screen corners, and switches three debug tools on and off. Awake
 * settles which instance survives, and Start seeds missing PlayerPrefs keys, loads them and
 * applies them through the Update methods. UI callbacks set the public properties first, and those
 * values only take effect and get saved when an Update method runs. While the options panel is
 * open the tools are hidden, and closing it applies and saves the chosen state again.
 */
using UnityEngine;
using Tayx.Graphy;
using UnityEngine.UI;

namespace DebugManager
{
    public class DebugManager : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned as a child in Awake by every instance that is not destroyed there as a
        /// duplicate.
        /// </summary>
        [SerializeField] private GameObject m_Extension = null;
        [SerializeField] private GameObject m_ShowDebugButton = null;

        /// <summary>
        /// Tap-sequence state: m_Step counts finished steps (0 to 6), and m_Timer measures unscaled
        /// seconds since the last step advanced.
        /// </summary>
        private float m_Timer                = 0.0f;
        private int m_Step                   = 0;
        /// <summary>
        /// Set only by a step-4 press and cleared on every release, so the step-5 check only passes
        /// on the release of that same press.
        /// </summary>
        private bool m_IsPressed             = false;
        private float m_TimeToActiveDebug    = 2.0f;
        [SerializeField] private bool m_DontDestroyOnLoad = true;
        /// <summary>
        /// Assigned only when m_DontDestroyOnLoad is true, so non-persistent instances never
        /// register or block one another.
        /// </summary>
        private static DebugManager m_Instance = null;

        #region RUNTIME_HIERARCHY_SECTION
        [Header("Runtime Hierarchy")]
        [SerializeField] private GameObject m_RuntimeHierarchy = null;
        [SerializeField] private Toggle m_RuntimeHierarchyToogle = null;
        private bool m_RuntimeHierarchyActive = false;
        #endregion

        #region INGAME_DEBUG_CONSOLE_SECTION
        [Header("Ingame Debug Console")]
        [SerializeField] private GameObject m_IngameDebugConsole = null;
        [SerializeField] private Toggle m_IngameDebugConsoleToogle = null;
        private bool m_IngameDebugConsoleActive = false;
        #endregion

        #region GRAPHY_MANAGER_SECTION
        [Header("Graphy Manager")]
        [SerializeField] private GraphyManager m_GraphyManager = null;
        [SerializeField] private Toggle m_GraphyManagerToogle = null;
        [SerializeField] private Dropdown m_fpsDropdown = null;
        [SerializeField] private Dropdown m_systemInfoDropdown = null;
        [SerializeField] private Dropdown m_audioDropdown = null;
        [SerializeField] private Dropdown m_ramDropdown = null;
        /// <summary>
        /// Graphy module states kept as enum values and saved to PlayerPrefs as their integer
        /// values.
        /// </summary>
        GraphyManager.ModuleState fpsState;
        GraphyManager.ModuleState ramState;
        GraphyManager.ModuleState audioState;
        GraphyManager.ModuleState systemInfoState;
        private bool m_GraphyManagerActive = false;
        #endregion

        #region OPTIONS_SECTION
        [Header("Options")]
        [SerializeField] private GameObject m_Options = null;
        #endregion

        private void Awake()
        {
            // The stored button visibility is only restored for the persistent instance; otherwise
            // the button keeps its scene state. A scene loaded again keeps the first persistent
            // instance and drops its own copy.
            if (m_DontDestroyOnLoad)
            {
                // Destroy takes effect at the end of the frame, so the return is what stops this
                // duplicate from cloning m_Extension as well.
                if (m_Instance != null)
                {
                    Destroy(this.gameObject);
                    return;
                }
                m_Instance = this;
                DontDestroyOnLoad(this.gameObject);

                // A stored value of 1 shows the button, and a missing key counts as 0, which
                // leaves it hidden.
                m_ShowDebugButton.SetActive(PlayerPrefs.GetInt("DebugMenuActive", 0) == 1 ? true : false);
            }

            Instantiate(m_Extension, this.transform);
        }

        // Start is called before the first frame update
        private void Start()
        {
            // The options panel always starts closed, so the tools below show their saved state
            // rather than staying hidden.
            m_Options.SetActive(false);

            //if no data in Player Prefs then add default data
            if (!PlayerPrefs.HasKey("debug_runtime_hierarchy_active"))
            {
                // The flags still hold their field values here unless a property setter ran before
                // Start, so first-run defaults are normally 0.
                PlayerPrefs.SetInt("debug_runtime_hierarchy_active", m_RuntimeHierarchyActive ? 1 : 0);
            }
            if (!PlayerPrefs.HasKey("debug_ingame_debug_console_active"))
            {
                PlayerPrefs.SetInt("debug_ingame_debug_console_active", m_IngameDebugConsoleActive ? 1 : 0);
            }
            if (!PlayerPrefs.HasKey("debug_graphy_active"))
            {
                PlayerPrefs.SetInt("debug_graphy_active", m_GraphyManagerActive ? 1 : 0);
            }
            if (!PlayerPrefs.HasKey("debug_graphy_fps_active"))
            {
                PlayerPrefs.SetInt("debug_graphy_fps_active", 0);
            }
            if (!PlayerPrefs.HasKey("debug_graphy_advancedmodule_active"))
            {
                PlayerPrefs.SetInt("debug_graphy_advancedmodule_active", 0);
            }
            if (!PlayerPrefs.HasKey("debug_graphy_audio_active"))
            {
                PlayerPrefs.SetInt("debug_graphy_audio_active", 0);
            }
            if (!PlayerPrefs.HasKey("debug_graphy_ram_active"))
            {
                PlayerPrefs.SetInt("debug_graphy_ram_active", 0);
            }

            //get data from playerPref by active main state
            m_RuntimeHierarchyActive = PlayerPrefs.GetInt("debug_runtime_hierarchy_active", m_RuntimeHierarchyActive ? 1 : 0) == 1 ? true : false;
            // Every key exists at this point because of the seeding above, so the fallback
            // arguments and the plain GetInt calls return stored values.
            m_IngameDebugConsoleActive = PlayerPrefs.GetInt("debug_ingame_debug_console_active", m_IngameDebugConsoleActive ? 1 : 0) == 1 ? true : false;
            m_GraphyManagerActive = PlayerPrefs.GetInt("debug_graphy_active", m_GraphyManagerActive ? 1 : 0) == 1 ? true : false;
            fpsState = (GraphyManager.ModuleState)PlayerPrefs.GetInt("debug_graphy_fps_active");
            systemInfoState = (GraphyManager.ModuleState)PlayerPrefs.GetInt("debug_graphy_advancedmodule_active");
            audioState = (GraphyManager.ModuleState)PlayerPrefs.GetInt("debug_graphy_audio_active");
            ramState = (GraphyManager.ModuleState)PlayerPrefs.GetInt("debug_graphy_ram_active");

            // Each call both shows or hides its tool and writes the flag back to PlayerPrefs.
            UpdateRuntimeHierarchy();
            UpdateIngameDebugConsole();
            UpdateGraphyManager();
        }

        // Update is called once per frame
        void Update()
        {
            // Required order: bottom-left, top-left, bottom-right and top-right corner presses,
            // then a press in the right strip at any height, then a release in the left strip,
            // each within m_TimeToActiveDebug seconds of the last. Input.mousePosition has its
            // origin at the bottom-left.
            if (Input.GetButtonDown("Fire1"))
            {
                Vector3 mousePos = Input.mousePosition;
                // area.x is 20% of the screen width and area.y 20% of the height; on a 1920x1080
                // screen that gives 384 px horizontally and 216 px vertically.
                Vector2 area = new Vector2(Screen.width * 0.2f, Screen.height * 0.2f);

                // Only steps 0 to 4 react to a press; at step 5 or 6 a press changes nothing.
                switch (m_Step)
                {
                    case 0:
                        {
                            // On 1920x1080 this needs x below 384 and y below 216; a press outside
                            // the region leaves m_Step unchanged instead of resetting it.
                            if (mousePos.x < area.x && mousePos.y < area.y)
                            {
                                m_Step++;
                                m_Timer = 0;
                            }
                            break;
                        }
                    case 1:
                        {
                            if (mousePos.x < area.x && mousePos.y > Screen.height - area.y)
                            {
                                m_Step++;
                                m_Timer = 0;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (mousePos.x > Screen.width - area.x && mousePos.y < area.y)
                            {
                                m_Step++;
                                m_Timer = 0;
                            }
                            break;
                        }
                    case 3:
                        {
                            if (mousePos.x > Screen.width - area.x && mousePos.y > Screen.height - area.y)
                            {
                                m_Step++;
                                m_Timer = 0;
                            }
                            break;
                        }
                    case 4:
                        {
                            // The step-4 press checks only x, so any press with x above 1536 on
                            // 1920 px counts, whatever its height.
                            if (mousePos.x > Screen.width - area.x)
                            {
                                m_Step++;
                                m_Timer = 0;
                                m_IsPressed = true;
                            }
                            break;
                        }
                }
            }
            else if (Input.GetButtonUp("Fire1"))
            {
                Vector3 mousePos = Input.mousePosition;
                Vector2 area = new Vector2(Screen.width * 0.2f, Screen.height * 0.2f);

                switch (m_Step)
                {
                    // A drag that starts on the right edge and is released in the left fifth
                    // completes the sequence; any other release keeps m_Step at 5 until the timer
                    // resets it.
                    case 5:
                        {
                            if (m_IsPressed && mousePos.x < area.x)
                            {
                                m_Step++;
                                m_Timer = 0;
                                // Flips the stored flag: a missing key or 0 becomes 1, and 1
                                // becomes 0. The button's visibility then follows the new value.
                                PlayerPrefs.SetInt("DebugMenuActive", PlayerPrefs.GetInt("DebugMenuActive", 0) == 1 ? 0 : 1);
                                m_ShowDebugButton.SetActive(PlayerPrefs.GetInt("DebugMenuActive", 0) == 1 ? true : false);
                            }
                            break;
                        }
                }

                // Cleared after every release, so the next release cannot reuse an earlier step-4
                // press.
                m_IsPressed = false;
            }

            //Reset Secrect Code after 2 sec
            if (m_Step != 0)
            {
                // Unscaled time keeps the countdown running while Time.timeScale is 0. At step 6
                // nothing advances, so the code sits there until this reset returns it to 0.
                m_Timer += Time.unscaledDeltaTime;
                if (m_Timer > m_TimeToActiveDebug)
                {
                    m_Step = 0;
                }
            }
        }

        #region RUNTIME_HIERARCHY_SECTION
        /// <summary>
        /// The setter only stores the flag; UpdateRuntimeHierarchy must run before the tool shows
        /// the change or the change is saved.
        /// </summary>
        public bool runtimeHierarchyActive
        {
            set { m_RuntimeHierarchyActive = value; }
            get { return m_RuntimeHierarchyActive; }
        }
        public void UpdateRuntimeHierarchy()
        {
            m_RuntimeHierarchy.gameObject.SetActive(m_RuntimeHierarchyActive);
            PlayerPrefs.SetInt("debug_runtime_hierarchy_active", m_RuntimeHierarchyActive ? 1 : 0);
        }
        /// <summary>
        /// Unity's Toggle raises onValueChanged when isOn actually changes, so any listener wired
        /// to this toggle runs too.
        /// </summary>
        public void UpdateToggleRuntimeHierarchy()
        {
            m_RuntimeHierarchyToogle.isOn = m_RuntimeHierarchyActive;
        }
        /// <summary>
        /// Leaves the flag and PlayerPrefs untouched, so a later UpdateRuntimeHierarchy brings back
        /// the chosen state.
        /// </summary>
        public void DisableRuntimeHierarchy()
        {
            m_RuntimeHierarchy.gameObject.SetActive(false);
        }
        #endregion

        #region INGAME_DEBUG_CONSOLE_SECTION
        public bool ingameDebugConsoleActive
        {
            set { m_IngameDebugConsoleActive = value; }
            get { return m_IngameDebugConsoleActive; }
        }
        public void UpdateIngameDebugConsole()
        {
            m_IngameDebugConsole.gameObject.SetActive(m_IngameDebugConsoleActive);
            PlayerPrefs.SetInt("debug_ingame_debug_console_active", m_IngameDebugConsoleActive ? 1 : 0);
        }
        public void UpdateToggleIngameDebugConsole()
        {
            m_IngameDebugConsoleToogle.isOn = m_IngameDebugConsoleActive;
        }
        public void DisableIngameDebugConsole()
        {
            m_IngameDebugConsole.gameObject.SetActive(false);
        }
        #endregion

        #region GRAPHY_MANAGER_SECTION

        /// <summary>
        /// Write-only setters that take dropdown indices and cast them straight to the enum, so
        /// each dropdown's option order must match ModuleState's order. Nothing is saved until
        /// UpdateGraphyManager runs.
        /// </summary>
        public int fpsStateInt
        {
            set { fpsState = (GraphyManager.ModuleState)value; }
        }
        public int ramStateInt
        {
            set { ramState = (GraphyManager.ModuleState)value; }
        }
        public int audioStateInt
        {
            set { audioState = (GraphyManager.ModuleState)value; }
        }
        public int systemInfoStateInt
        {
            set { systemInfoState = (GraphyManager.ModuleState)value; }
        }
        public bool graphyManagerActive
        {
            get { return m_GraphyManagerActive; }
            set { m_GraphyManagerActive = value; }
        }
        /// <summary>
        /// Private, so within this class only Start and ChangeStateOptions apply Graphy. It saves
        /// all five Graphy keys even when Graphy is turned off.
        /// </summary>
        private void UpdateGraphyManager()
        {
            m_GraphyManager.gameObject.SetActive(m_GraphyManagerActive);

            if (m_GraphyManagerActive)
            {
                // The module states are pushed only when Graphy is on; when it is off, the stored
                // states are saved without being applied.
                StartCoroutine(UpdateGraphyComponent());
            }

            PlayerPrefs.SetInt("debug_graphy_active", m_GraphyManagerActive ? 1 : 0);
            PlayerPrefs.SetInt("debug_graphy_fps_active", (int)fpsState);
            PlayerPrefs.SetInt("debug_graphy_advancedmodule_active", (int)systemInfoState);
            PlayerPrefs.SetInt("debug_graphy_audio_active", (int)audioState);
            PlayerPrefs.SetInt("debug_graphy_ram_active", (int)ramState);
        }
        System.Collections.IEnumerator UpdateGraphyComponent()
        {
            // Waits one frame, so the states are assigned after the GraphyManager object was
            // activated above rather than in the same frame.
            yield return null;

            m_GraphyManager.FpsModuleState = fpsState;
            m_GraphyManager.AdvancedModuleState = systemInfoState;
            m_GraphyManager.AudioModuleState = audioState;
            m_GraphyManager.RamModuleState = ramState;
        }
        public void UpdateToggleGraphyManager()
        {
            m_GraphyManagerToogle.isOn = m_GraphyManagerActive;
            // Casting the enum back to an index relies on the same order that the setters rely on;
            // setting Dropdown.value can also fire the dropdown's onValueChanged.
            m_fpsDropdown.value = (int)fpsState;
            m_systemInfoDropdown.value = (int)systemInfoState;
            m_audioDropdown.value = (int)audioState;
            m_ramDropdown.value = (int)ramState;
        }
        public void DisableGraphyManager()
        {
            m_GraphyManager.gameObject.SetActive(false);
        }
        #endregion

        #region OPTIONS
        /// <summary>
        /// Opening the panel hides all three tools. Closing it re-applies and saves whatever the
        /// property setters stored while it was open.
        /// </summary>
        public void ChangeStateOptions()
        {
            m_Options.SetActive(!m_Options.activeSelf);

            //disable all debug options
            //then active main debug options when turn on debug
            if (m_Options.activeSelf)
            {
                //disable all debug extensions
                DisableGraphyManager();
                DisableIngameDebugConsole();
                DisableRuntimeHierarchy();
            }
            else
            {
                //active main debug state
                UpdateIngameDebugConsole();
                UpdateRuntimeHierarchy();
                UpdateGraphyManager();
            }
        }
        /// <summary>
        /// Has an empty body, so calling it changes nothing.
        /// </summary>
        public void ExtraPanelActive()
        {
        }
        /// <summary>
        /// Syncs the toggles and dropdowns with the stored state without showing, hiding or saving
        /// any tool.
        /// </summary>
        public void PluginsPanelActive()
        {
            //update toggle UI after active debug (not graphic)
            UpdateToggleIngameDebugConsole();
            UpdateToggleRuntimeHierarchy();
            UpdateToggleGraphyManager();
        }
        #endregion
    }
}
