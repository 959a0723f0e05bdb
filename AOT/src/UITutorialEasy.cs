/*
 * Drives a step-by-step tutorial by showing localized prompts and switching in-game controls on
 * and off under this panel's parent transform. NextButtonOnClick is the single advance point: it
 * bumps a sub-step counter and branches on the phase held in TutorialGameRules.Instance. When a
 * phase is done, it resets the counter to -1, writes the next phase, and usually calls itself so
 * that the new phase's sub-step 0 runs at once. Besides direct calls, the first non-zero movement
 * direction, the first fire message and the first store entry feed into that method through
 * Messenger listeners. Several sub-steps freeze the game with Time.timeScale = 0 and later ones
 * restore it, as does OnDestroy. The final phase saves tutorial completion and reloads the
 * selected map's scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Multilanguage.Components.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every Find path below is relative to this panel's parent. Transform.Find returns null for a
/// missing path, so a renamed or moved child makes the following .gameObject throw
/// NullReferenceException.
/// </summary>
public class UITutorialEasy : UIBase
{
    /// <summary>
    /// Receives the localized prompt for each sub-step through UpdateText.
    /// </summary>
    [SerializeField]
    private TMPStringSetting m_TutorialText;

    /// <summary>
    /// Prompt panel, shown while a sub-step waits for the player and hidden while play continues;
    /// its local x moves between 0 and -102 as the attack controls come and go.
    /// </summary>
    [SerializeField]
    private Transform m_pointPanel;

    /// <summary>
    /// Shown for the movement lesson, from MoveToFirstPoint sub-step 0 to sub-step 1; only its
    /// GameObject is toggled here.
    /// </summary>
    [SerializeField]
    private Animator m_MoveAlert;

    /// <summary>
    /// Shown for the attack lesson, from EnemyNearPlayer sub-step 1 to sub-step 2; only its
    /// GameObject is toggled here.
    /// </summary>
    [SerializeField]
    private Animator m_FireAlert;

    /// <summary>
    /// Parent of this panel, cached in Start; all control lookups go through it.
    /// </summary>
    private Transform m_IngameTransform;

    /// <summary>
    /// Sub-step inside the current phase. NextButtonOnClick increments it before branching, so a
    /// phase change sets it to -1 to make the next call run sub-step 0.
    /// </summary>
    private int m_CurrentStep = 0;

    private bool m_RechangeButtonActive = false;

    /// <summary>
    /// Stays true until the first store-entry message; both OnStoreEnter and GoToStore sub-step 0
    /// branch on it.
    /// </summary>
    private bool m_IsFirstEnterShop = true;

    /// <summary>
    /// Caches the parent, shows the welcome text, centers the prompt panel and hides every control
    /// group before the first lesson.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_IngameTransform = transform.parent;

        UpdateText("global_welcome_terror_hunter_lbl");

        // localPosition returns a copy of the Vector3 struct, so x is changed on the copy and the
        // whole vector is written back, keeping y and z.
        Vector3 currentPos = m_pointPanel.localPosition;
        currentPos.x = 0;
        m_pointPanel.localPosition = currentPos;

        // These five groups stay hidden until MoveToFirstPoint sub-step 0 turns parts of them back
        // on.
        m_IngameTransform.Find("InputBase").gameObject.SetActive(false);
        m_IngameTransform.Find("InputNormal").gameObject.SetActive(false);
        m_IngameTransform.Find("InputEasy").gameObject.SetActive(false);
        m_IngameTransform.Find("IngamePanel").gameObject.SetActive(false);
        m_IngameTransform.Find("NextHordePanel").gameObject.SetActive(false);

        // Subscribed for the panel's whole lifetime and removed in OnDestroy; the handler itself
        // advances only on the first entry.
        Messenger.AddListener<EnveriomentShop>("stEn", OnStoreEnter);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Messenger.RemoveListener<EnveriomentShop>("stEn", OnStoreEnter);
        // The movement and fire listeners too, when the panel goes before their first input.
        Messenger.RemoveListener<Vector3>("di", OnDirection);
        Messenger.RemoveListener<bool>("fiIn", OnFire);

        // Several sub-steps freeze the game with timeScale 0, so restoring it here keeps the game
        // from staying frozen when the panel is destroyed during a pause.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Advances the current phase by one sub-step the first time the store is entered; the flag is
    /// cleared before the call, so later entries do nothing.
    /// </summary>
    private void OnStoreEnter(EnveriomentShop enveriomentShop)
    {
        if (m_IsFirstEnterShop)
        {
            m_IsFirstEnterShop = false;

            NextButtonOnClick();
        }
    }

    /// <summary>
    /// Overrides the cancel handler with no action, so cancel input has no effect on this panel.
    /// </summary>
    public override void OnCancel()
    {

    }

    /// <summary>
    /// Each call increments m_CurrentStep and runs the block for that number in the current phase.
    /// Numbers with no block, and phases with no case such as EnemySpawn, do nothing beyond the
    /// increment. A phase hand-off sets the counter to -1 and the new phase, and a recursive call
    /// then runs sub-step 0 of that phase in the same frame.
    /// </summary>
    public void NextButtonOnClick()
    {
        m_CurrentStep++;

        switch (TutorialGameRules.Instance.currentTutorialStep)
        {
            // The welcome text from Start counts as sub-step 0, since the counter starts at 0 and
            // the first call makes it 1. Sub-steps 1 and 2 change the text, and sub-step 3 hands
            // over to MoveToFirstPoint.
            case TutorialGameRules.TutorialStep.Introduction:
            {
                if (m_CurrentStep == 1)
                {
                    UpdateText("tutorial_introduction_game_lbl");
                }
                else
                if (m_CurrentStep == 2)
                {
                    UpdateText("tutorial_introduction_game2_lbl");
                }
                else
                if (m_CurrentStep == 3)
                {
                    // Example: the third call makes the counter 3, this sets it to -1, and the
                    // recursive call makes it 0, which runs MoveToFirstPoint sub-step 0
                    // immediately.
                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.MoveToFirstPoint;
                    m_CurrentStep = -1;
                    NextButtonOnClick();
                }
                
                break;
            }
            case TutorialGameRules.TutorialStep.MoveToFirstPoint:
            {
                // Shows the in-game panel and the movement controls only; the fire, grenade,
                // throw, weapon-change and rechange controls stay hidden.
                if (m_CurrentStep == 0)
                {
                    m_MoveAlert.gameObject.SetActive(true);
                    
                    UpdateText("tutorial_move_first_point_lbl");
                    
                    m_IngameTransform.Find("IngamePanel").gameObject.SetActive(true);
                    m_IngameTransform.Find("IngamePanel/PlayerCaught").gameObject.SetActive(false);
                    m_IngameTransform.Find("IngamePanel/HordeInfoPanel").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputBase").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(false);
                    
                    // Activates the group for the chosen input type, using the enum name to build
                    // the child name, so eInputType.Easy gives "InputEasy". The children of both
                    // groups are set below, not only those of the active group.
                    m_IngameTransform.Find(string.Format("Input{0}", PlayerDataManager.Instance.inputType)).gameObject.SetActive(true);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);

                    // The first non-zero movement direction advances to sub-step 1 through
                    // OnDirection.
                    Messenger.AddListener<Vector3>("di", OnDirection);
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Clears the prompt and the alert, and lets the images of both movement
                    // joysticks receive pointer input again.
                    m_pointPanel.gameObject.SetActive(false);
                    
                    m_MoveAlert.gameObject.SetActive(false);

                    var movementObj = m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject;
                    movementObj.SetActive(true);
                    ChangeRayCastState(movementObj, true);

                    movementObj = m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject;
                    movementObj.SetActive(true);
                    ChangeRayCastState(movementObj, true);
                }
                else
                if (m_CurrentStep == 2)
                {
                    // Hides the movement joysticks and hands over to MoveToSecondPoint. That
                    // phase's sub-step 0 only changes the text, so the panel shown here stays up.
                    m_pointPanel.gameObject.SetActive(true);

                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);

                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.MoveToSecondPoint;
                    m_CurrentStep = -1;
                    NextButtonOnClick();
                }
            
                break;
            }
            case TutorialGameRules.TutorialStep.MoveToSecondPoint:
            {
                if (m_CurrentStep == 0)
                {
                    UpdateText("tutorial_move_another_point_lbl");
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Prompt hidden and movement allowed again until the next advance.
                    m_pointPanel.gameObject.SetActive(false);
                    
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);
                }
                else
                if (m_CurrentStep == 2)
                {
                    // Movement is locked again while the finished-movement prompt shows.
                    m_pointPanel.gameObject.SetActive(true);

                    UpdateText("tutorial_move_finished_lbl");
                    
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);
                }
                else
                if (m_CurrentStep == 3)
                {
                    // Starts the match and switches to EnemySpawn without a recursive call,
                    // because this method has no EnemySpawn case. The counter stays at -1, so the
                    // next advance lands on sub-step 0 of whatever phase is current at that time.
                    m_CurrentStep = -1;

                    AGameRules.Instance.StartGame();

                    // Horde info, hidden in MoveToFirstPoint sub-step 0, is shown once the match
                    // starts.
                    m_IngameTransform.Find("IngamePanel/HordeInfoPanel").gameObject.SetActive(true);

                    m_pointPanel.gameObject.SetActive(false);
                    
                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.EnemySpawn;
                }
                
                break;
            }
            case TutorialGameRules.TutorialStep.EnemyNearPlayer:
            {
                // No code in this class sets EnemyNearPlayer. This block runs when an advance
                // arrives with the counter at -1 while that phase is current, and it pauses the
                // game with the prompt up.
                if (m_CurrentStep == 0)
                {
                    m_pointPanel.gameObject.SetActive(true);

                    UpdateText("tutorial_enemy_is_coming_lbl");

                    // Game time stays frozen until sub-step 2 restores it.
                    Time.timeScale = 0f;
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Shows the attack controls but turns off raycasts on the weapon-change,
                    // rechange, throw and grenade controls, so they are visible yet ignore
                    // touches. FireArea and JoystickTurnFire keep their raycast state, leaving
                    // fire input to reach OnFire.
                    m_FireAlert.gameObject.SetActive(true);
                    
                    // Easy input gets the _1 text; any other input type gets the _2 text.
                    UpdateText(PlayerDataManager.Instance.inputType == eInputType.Easy ? "tutorial_attack_enemy_1_lbl" : "tutorial_attack_enemy_2_lbl");
                    
                    var currentPos = m_pointPanel.localPosition;
                    // Moves the panel left to x = -102; KillFirstEnemy sub-step 0 sets it back to
                    // 0.
                    currentPos.x = -102;
                    m_pointPanel.localPosition = currentPos;

                    //Mostrar arma adicional
                    GameObject additionalWeaponButton = m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject;
                    additionalWeaponButton.SetActive(true);
                    ChangeRayCastState(additionalWeaponButton, false);

                    // Arma de repuesto
                    var inputBase = m_IngameTransform.Find("InputBase").gameObject;
                    inputBase.GetComponent<InputBase>().ForceUpdateRechangeButton();

                    GameObject rechangeButton = m_IngameTransform.Find("InputBase/RechangeButton").gameObject;
                    rechangeButton.SetActive(true);
                    ChangeRayCastState(rechangeButton, false);

                    // Subscribed here, so OnFire only sees fire messages from this sub-step on,
                    // and it advances only from sub-step 1 to sub-step 2.
                    Messenger.AddListener<bool>("fiIn", OnFire);

                    GameObject fireArea = m_IngameTransform.Find("InputEasy/FireArea").gameObject; 
                    fireArea.SetActive(true);

                    GameObject throwButton = m_IngameTransform.Find("InputEasy/ThrowButton").gameObject;
                    throwButton.SetActive(true);
                    ChangeRayCastState(throwButton, false);

                    GameObject joystickFire = m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject;
                    joystickFire.SetActive(true);


                    GameObject joystickGrenate = m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject;
                    joystickGrenate.SetActive(true);
                    ChangeRayCastState(joystickGrenate, false);
                }
                else
                if (m_CurrentStep == 2)
                {
                    // Resumes game time and makes every control shown in sub-step 1 respond to
                    // touches, including those whose raycasts were never turned off.
                    m_pointPanel.gameObject.SetActive(false);
                    
                    m_FireAlert.gameObject.SetActive(false);

                    Time.timeScale = 1f;
                    
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);

                    GameObject additionalWeaponButton = m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject;
                    ChangeRayCastState(additionalWeaponButton, true);

                    GameObject rechangeButton = m_IngameTransform.Find("InputBase/RechangeButton").gameObject;
                    ChangeRayCastState(rechangeButton, true);

                    GameObject fireArea = m_IngameTransform.Find("InputEasy/FireArea").gameObject;
                    ChangeRayCastState(fireArea, true);

                    GameObject throwButton = m_IngameTransform.Find("InputEasy/ThrowButton").gameObject;
                    ChangeRayCastState(throwButton, true);

                    GameObject joystickFire = m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject;
                    ChangeRayCastState(joystickFire, true);

                    GameObject joystickGrenate = m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject;
                    ChangeRayCastState(joystickGrenate, true);
                }
                else
                if (m_CurrentStep == 3)
                {
                    // Hands over to KillFirstEnemy and runs its sub-step 0 in the same call.
                    m_CurrentStep = -1;

                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.KillFirstEnemy;
                    NextButtonOnClick();
                }

                break;
            }
            case TutorialGameRules.TutorialStep.KillFirstEnemy:
            {
                // Recenters the prompt panel and hides every combat control while the prompt
                // shows; game time is not paused in this phase.
                if (m_CurrentStep == 0)
                {
                    m_pointPanel.gameObject.SetActive(true);
                    
                    UpdateText("tutorial_kill_all_enemies_lbl");

                    var currentPos = m_pointPanel.localPosition;
                    currentPos.x = 0;
                    m_pointPanel.localPosition = currentPos;
                    
                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Restores all controls and switches to KillEnemyRest without a recursive
                    // call, leaving the counter at -1 for the next advance.
                    m_pointPanel.gameObject.SetActive(false);
                    m_CurrentStep = -1;

                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.KillEnemyRest;
                    
                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);
                }

                break;
            }
            case TutorialGameRules.TutorialStep.KillEnemyRest:
            {
                // Hides all controls, hides the wait-panel timer one frame later and pauses game
                // time until sub-step 1.
                if (m_CurrentStep == 0)
                {
                    m_pointPanel.gameObject.SetActive(true);
                    
                    UpdateText("tutorial_go_to_store_lbl");
                    
                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);

                    // The timer panel is hidden on the next frame rather than now. The coroutine
                    // still resumes with timeScale at 0, but it stops if this panel's GameObject
                    // is disabled or destroyed first.
                    WaitOneFrame(() => {
                        m_IngameTransform.Find("NextHordePanel/WaitNextHordePanel/TimerPanel").gameObject.SetActive(false);
                    });
                    
                    Time.timeScale = 0f;
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Undoes sub-step 0 in full, timer panel included, and switches to GoToStore
                    // without a recursive call.
                    Time.timeScale = 1f;

                    m_pointPanel.gameObject.SetActive(false);
                    m_CurrentStep = -1;

                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.GoToStore;
                    
                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);

                    m_IngameTransform.Find("NextHordePanel/WaitNextHordePanel/TimerPanel").gameObject.SetActive(true);
                }

                break;
            }
            case TutorialGameRules.TutorialStep.GoToStore:
            {
                if (m_CurrentStep == 0)
                {
                    // While the store has not been entered yet, setting the counter to 1 makes the
                    // next call's increment land on 2, which hands over to KillBoss at once and
                    // skips this phase's prompt. Otherwise the store prompt is shown with the game
                    // paused.
                    if (m_IsFirstEnterShop)
                    {
                        m_CurrentStep = 1;

                        NextButtonOnClick();
                    }
                    else
                    {
                        m_pointPanel.gameObject.SetActive(true);
                        
                        UpdateText("tutorial_enter_store_lbl");
                        
                        m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(false);
                        m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(false);

                        m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(false);
                        m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(false);
                        m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);

                        m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(false);
                        m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(false);
                        m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);

                        // Hides the shop button one frame later, in the same way as the timer
                        // panel; sub-step 1 shows it again.
                        WaitOneFrame(() => {
                            m_IngameTransform.Find("NextHordePanel/WaitNextHordePanel/ShopButton").gameObject.SetActive(false);
                        });
                        
                        Time.timeScale = 0f;
                    }
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Resumes game time, hides the prompt and restores the shop button and every
                    // control hidden in sub-step 0.
                    Time.timeScale = 1f;

                    m_pointPanel.gameObject.SetActive(false);
                    
                    m_IngameTransform.Find("NextHordePanel/WaitNextHordePanel/ShopButton").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);
                }
                else
                if (m_CurrentStep == 2)
                {
                    // Hands over to KillBoss and runs its sub-step 0 immediately.
                    m_CurrentStep = -1;

                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.KillBoss;
                    NextButtonOnClick();
                }

                break;
            }
            case TutorialGameRules.TutorialStep.KillBoss:
            {
                // Pauses game time and hides every control while the boss prompt shows.
                if (m_CurrentStep == 0)
                {
                    m_pointPanel.gameObject.SetActive(true);
                    
                    UpdateText("tutorial_kill_boss_lbl");
                    
                    Time.timeScale = 0f;

                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Resumes game time and restores the controls; the shop button is shown again,
                    // as in GoToStore sub-step 1.
                    Time.timeScale = 1f;

                    m_pointPanel.gameObject.SetActive(false);
                    
                    m_IngameTransform.Find("NextHordePanel/WaitNextHordePanel/ShopButton").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(true);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(true);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(true);
                }
                else
                if (m_CurrentStep == 2)
                {
                    // Hands over to TutorialFinished and runs its sub-step 0 immediately.
                    m_CurrentStep = -1;

                    TutorialGameRules.Instance.currentTutorialStep = TutorialGameRules.TutorialStep.TutorialFinished;
                    NextButtonOnClick();
                }

                break;
            }
            case TutorialGameRules.TutorialStep.TutorialFinished:
            {
                // Shows the final prompt, hides the wave panel one frame later, hides the pause
                // button and all input, and then records completion.
                if (m_CurrentStep == 0)
                {
                    m_pointPanel.gameObject.SetActive(true);
                    
                    UpdateText("tutorial_finished_lbl");

                    WaitOneFrame(() => {
                        m_IngameTransform.Find("NextHordePanel").gameObject.SetActive(false);
                    });

                    //Ocultar botones
                    m_IngameTransform.Find("PauseButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputBase").gameObject.SetActive(false);
                    // Transform.Find also finds inactive children, so these paths still resolve
                    // after InputBase has been hidden just above.
                    m_IngameTransform.Find("InputBase/ChangeWeaponButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputBase/RechangeButton").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputEasy/FireArea").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/ThrowButton").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputEasy/JoystickMovement").gameObject.SetActive(false);

                    m_IngameTransform.Find("InputNormal/JoystickTurnFire").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickGrenate").gameObject.SetActive(false);
                    m_IngameTransform.Find("InputNormal/JoystickMovement").gameObject.SetActive(false);

                    //El tutorial fue completado
                    PlayerDataManager.Instance.tutorialCompleted = true;
                    // Saved in this sub-step, before the scene reload in sub-step 1, so completion
                    // persists even if the player never advances past this prompt.
                    PlayerDataManager.Instance.Save();
                }
                else
                if (m_CurrentStep == 1)
                {
                    // Reloads the selected map's scene, now outside the tutorial, and replaces the
                    // in-game screen once it is loaded.
                    UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneLoaded;
                    UnityEngine.SceneManagement.SceneManager.LoadScene(ScriptableObjectSingleton<TH.DAO.MapDataBase>.Instance.GetMapSelected().sceneName);
                }
                
                break;
            }
            default: break;
        }
    }

    /// <summary>
    /// Unsubscribes before acting, so it reacts to a single scene load, whichever scene that is.
    /// </summary>
    private void SceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= SceneLoaded;
        UIManager.Instance.ReplaceUI(UIType.Ingame);
    }

    /// <summary>
    /// Looks the id up in the current language and writes the result to the prompt text.
    /// </summary>
    private void UpdateText(string id)
    {
        m_TutorialText.SetText(Multilanguage.LanguageManager.GetText(id));
    }

    /// <summary>
    /// Sets raycastTarget on every Image on the object and its children, inactive ones included.
    /// With false, the images still draw but no longer receive pointer events, so buttons and
    /// joysticks built from them stop responding.
    /// </summary>
    private void ChangeRayCastState(GameObject gameObject, bool active)
    {
        var images = gameObject.GetComponentsInChildren<Image>(true);
        foreach (var image in images)
        {
            image.raycastTarget = active;
        }
    }

    /// <summary>
    /// Runs the callback on the next frame through a coroutine owned by this component.
    /// </summary>
    private void WaitOneFrame(Action callback)
    {
        StartCoroutine(WaitOneFrameEnumerator(callback));
    }

    private IEnumerator WaitOneFrameEnumerator(Action callback)
    {
        // A null yield waits one frame and is not affected by Time.timeScale, so the callbacks
        // still run while the game is paused.
        yield return null;
        callback?.Invoke();
    }
    
    /// <summary>
    /// Zero vectors are ignored. The first non-zero direction unsubscribes this handler and
    /// advances only if the counter is still 0, which is MoveToFirstPoint sub-step 0.
    /// </summary>
    private void OnDirection(Vector3 direction)
    {
        if (direction != Vector3.zero)
        {
            if (m_CurrentStep == 0)
            {
                NextButtonOnClick();
            }

            Messenger.RemoveListener<Vector3>("di", OnDirection);
        }
    }

    /// <summary>
    /// Unsubscribes after the first fire message, whatever its value, and advances only when the
    /// value is true and the counter is 1, which is EnemyNearPlayer sub-step 1. A first message of
    /// false therefore ends listening without advancing.
    /// </summary>
    private void OnFire(bool isFire)
    {
        if (isFire)
        {  
            if (m_CurrentStep == 1)
            {
                NextButtonOnClick();
            }
        }

        Messenger.RemoveListener<bool>("fiIn", OnFire);
    }
}
