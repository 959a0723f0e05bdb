/*
 * Shows the stock of item 15000 in a text field and keeps it current. Start registers for
 * item-update messages and then reads the item once from the player data. OnDestroy unregisters,
 * so the label follows every later change while the object exists.
 */
using UnityEngine;
using TMPro;

public class CoinsCounter : UnityEngine.EventSystems.UIBehaviour 
{
	#region VARIABLES
	[SerializeField] TH.DAO.ItemDataBase m_itemDataBase;
	[SerializeField] TextMeshProUGUI m_stockCurrency;
	#endregion

	#region INITIALIZATION
	protected override void Start()
	{
		base.Start();
		AddListener();
		ItemDataUpdateEvent(Singleton<PlayerDataManager>.Instance.itemsData.GetData(15000));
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
		Messenger.AddListener<PlayerDataManager.ItemData>(EventID.UserSetting.itemDataUpdate, ItemDataUpdateEvent);	
	}
	private void RemoveListener()
	{
		Messenger.RemoveListener<PlayerDataManager.ItemData>(EventID.UserSetting.itemDataUpdate, ItemDataUpdateEvent);	
	}
	#endregion

	#region CALLBACK
	private void ItemDataUpdateEvent(PlayerDataManager.ItemData item)
	{
		// Updates for every other item arrive on the same message, so they are ignored here.
		if(item.id != 15000) return;
		m_stockCurrency.text = item.stock.ToString();

	}
	#endregion
}
