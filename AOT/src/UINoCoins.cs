/*
 * Popup for a player short of coins. A rewarded video grants stock and shows a confirmation, a
 * failed video shows an error popup, and the store button replaces this screen with the pre-game
 * screen.
 */
using TH.DAO;
using UnityEngine;

public class UINoCoins : UIBase
{
    [SerializeField]
    private ItemDataBase m_itemDataBase;

    public void RewardAdsButtonOnClick()
    {
        AdsManager.Instance.ShowRewardedVideo((success) =>
        {
            if (success)
            {
                // On success stock is added and saved at once; the 200 shown to the player is the
                // same figure passed as AddStock's second argument.
                PlayerDataManager.Instance.itemsData.AddStock(15000, 200f);
                PlayerDataManager.Instance.Save();

                // The follow-up popup is stacked inside BackUI's callback, so it opens after this
                // popup has been removed rather than over it.
                UIManager.Instance.BackUI(() =>
                {
                    UIManager.Instance.StackUI(UIType.CoinsEarned, false, new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"title_text_id", "guicoinsearned_title_lbl" },
                        {"description_text_id", $"guicoinsearned_description_lbl" },
                        {"description_parameters", new object[]{200}}
                    });
                });
            }
            else
            {
                // A failed or skipped video also closes this popup before the error is shown.
                UIManager.Instance.BackUI(() => {
                    UIManager.Instance.StackUI(UIType.PopupAccept, false, new System.Collections.Generic.Dictionary<string, object>
                    {
                        {"title_text_id", "global_error_lbl" },
                        {"description_text_id", $"global_rewarded_error_lbl" }
                    });
                });
            }
        });
    }

    public void StoreButtonOnClick()
    {
        // UIPreGame.OnFocus reads "panel_to_show"; 2 selects the third entry of its panel array.
        UIManager.Instance.ReplaceUI(UIType.PreGame, new System.Collections.Generic.Dictionary<string, object>()
        {
            {"panel_to_show", 2 }
        });
    }

    public override void OnCancel()
    {
        UIManager.Instance.BackUI(null);
    }
}
