/*
 * Instantiates items from the item database by id. The overloads chain: the id-only overload
 * creates the item, the quantity overload also sets its stock, and the owner overload also adds it
 * to that character's inventory.
 */
using UnityEngine;
using Character;
using TH.DAO;
using TH.Inventory;

public class ItemCreator
{

	public static Item CreateItem(int itemId)
	{
		Item result = MonoBehaviour.Instantiate( ScriptableObjectSingleton<ItemDataBase>.Instance.GetDataById(itemId).item );
		return result;
	}

	public static Item CreateItem(int itemId, int quantity)
	{
		Item result = CreateItem(itemId);
		if(result != null)
		{
			result.stock = quantity;
		}

		return result;
	}

	public static Item CreateItem( int itemId, int quantity, CharControl charControl )
	{
		Item result = CreateItem(itemId, quantity);
		if (result != null)
		{
			charControl.inventory.AddItem(result);
		}

		return result;
	}
}
