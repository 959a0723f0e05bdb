/*
 * Spends an item's stock as currency for shop purchases. Every Buy method goes through Pay, which
 * checks the currency stock, subtracts the price, runs the purchase-specific grant, saves all
 * player data and reports the outcome through the callback, always before returning.
 */
using System;

namespace Store
{
    /// <summary>
    /// Buys with an item as currency (e.g. coins 15000, level points 15001).
    /// </summary>
    public static class StoreManager
    {
        public static void Buy(float price, int currencyId, Action<bool> callback)
        {
            Pay(price, currencyId, null, callback);
        }

        public static void BuyItem(float price, int itemId, int currencyId, float quantity, Action<bool> callback)
        {
            Pay(price, currencyId, () =>
            {
                PlayerDataManager.ItemsDataList itemsData = PlayerDataManager.Instance.itemsData;
                // isBought is set directly and broadcasts nothing; the AddStock after it
                // broadcasts the item update with the record.
                itemsData.GetData(itemId).isBought = true;
                itemsData.AddStock(itemId, quantity);
            }, callback);
        }

        public static void BuyCharacter(float price, int characterId, int currencyId, float quantity, Action<bool> callback)
        {
            Pay(price, currencyId, () =>
            {
                PlayerDataManager.Instance.charactersData.GetData(characterId).isBought = true;
            }, callback);
        }

        public static void BuySkillLevel(float price, int skillId, int currencyId, float quantity, Action<bool> callback)
        {
            Pay(price, currencyId, () =>
            {
                PlayerDataManager.Instance.skillsData.AddStock(skillId, quantity);
            }, callback);
        }

        /// <summary>
        /// With enough of the currency: spends it, grants the purchase, saves and answers true.
        /// Otherwise nothing changes and it answers false.
        /// </summary>
        private static void Pay(float price, int currencyId, Action grant, Action<bool> callback)
        {
            PlayerDataManager playerData = PlayerDataManager.Instance;
            // The currency record must exist in itemsData; example: stock 1000 and price 600 pass
            // and leave 400.
            if (playerData.itemsData.GetData(currencyId).stock < price)
            {
                callback(false);
                return;
            }

            playerData.itemsData.AddStock(currencyId, -price);
            if (grant != null)
            {
                grant();
            }
            // Saves every list and setting, not only the ones this purchase touched.
            playerData.Save();
            callback(true);
        }
    }
}
