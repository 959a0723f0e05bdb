/*
 * Controls a shop area: its trigger records the player entering or leaving and broadcasts that
 * with the shop instance, and Open and Close drive the shop animator. EnterShop and ExitShop move
 * the player to the display spot, stop or restart their actions and toggle the shop camera, with
 * m_isBuying making repeated calls do nothing.
 */
using UnityEngine;

using TH.Character.Player;

public class EnveriomentShop : MonoBehaviour {

    [SerializeField]
    private Animator m_shopAnimator;

    [SerializeField]
    private Transform m_outShopPosition;
    [SerializeField]
    private Transform m_characterPosition;
    [SerializeField]
    private GameObject m_shopCamera;

    private PlayerControl m_player;
    private bool m_isBuying;
    public void Open () {
        m_shopAnimator.SetTrigger ("Open");
    }

    public void Close () {
        m_shopAnimator.SetTrigger ("Close");
        // The player is moved out before ExitShop restores their actions.
        if (m_player != null) {
            m_player.transform.position = m_outShopPosition.position;
        }

        if (m_isBuying) {
            ExitShop ();
        }
    }

    private void OnTriggerEnter (Collider collider) {
        if (collider.tag == "Player") {
            Messenger.Broadcast ("stEn", this);
            m_player = collider.GetComponent<PlayerControl> ();
        }
    }

    private void OnTriggerExit (Collider collider) {
        if (collider.tag == "Player") {
            Messenger.Broadcast ("stEx", this);
            m_player = null;
        }
    }

    public void EnterShop () {
        if (!m_isBuying) {
            m_isBuying = true;
            // Needs a player recorded by the trigger; m_player becomes null once the player
            // leaves.
            m_player.transform.position = m_characterPosition.position;
            m_player.transform.forward = m_characterPosition.forward;
            m_player.charMotor.StopAllActions ();
            m_player.charAnimator.SetExhibit (true);
            m_shopCamera.SetActive (true);
        }
    }

    public void ExitShop () {
        if (m_isBuying) {
            m_isBuying = false;
            m_player.charMotor.StartAllActions ();
            m_player.charAnimator.SetExhibit (false);
            m_shopCamera.SetActive (false);
        }
    }
}
