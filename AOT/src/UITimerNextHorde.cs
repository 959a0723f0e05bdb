using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class UITimerNextHorde : UIBehaviour
{
	#region VARIABLES
	[SerializeField] TextMeshProUGUI m_timerText;
	#endregion

	#region INITIALIZATION
	protected override void Awake()
	{
		base.Awake();
		AddListener();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		RemoveListener();
	}
	#endregion

	#region LISTENER
	private void AddListener()
	{
		// The listener lives from Awake (the panel's first showing) to OnDestroy, so the text keeps
		// updating while the object is disabled.
		Messenger.AddListener<int>("tifoneho", TimerUpdate);
	}
	private void RemoveListener()
	{
		Messenger.RemoveListener<int>("tifoneho", TimerUpdate);
	}
	#endregion

	#region CALLBACK
	public void TimerUpdate(int second)
	{
		// "00" pads to at least two digits: 5 shows "05", while 120 stays "120".
		m_timerText.text = second.ToString("00");
	}
	#endregion
}
