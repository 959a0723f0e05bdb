/*
 * A UI behaviour with no members of its own.
 */
using Multilanguage;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIStats : UIBehaviour {
}
