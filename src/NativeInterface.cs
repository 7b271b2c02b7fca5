/*
 * Wraps the PhoneServices store, leaderboard and analytics calls the game makes. A purchase
 * reports back through a callback. For the Shop tag it hands off to the HeroChange found in the
 * scene; for NoAds it turns ads off, saves that and redraws the menu; any other tag does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using PhoneServices;

/// <summary>
/// The game's bridge to the phone's store, leaderboard and analytics. An unpaid purchase changes
/// nothing.
/// </summary>
public static class NativeInterface
{
    public static void BuyProduction(string productId, string tag)
    {
        StoreBilling.Purchase(productId, paid =>
        {
            if (!paid)
            {
                return;
            }

            if (tag == "Shop")
            {
                Object.FindObjectOfType<HeroChange>().PaymentCallBack();
            }
            else if (tag == "NoAds")
            {
                GlobalVariable.adStatus = false;
                GameDataManger.SetAdStatus();
                GameManage.Instance.RefreshMenu();
            }
        });
    }

    public static void SubmitScore(string score)
    {
        // long.Parse throws on a score that is not a whole number in the current culture.
        Leaderboard.Submit(long.Parse(score));
    }

    public static void ShowRank()
    {
        Leaderboard.Show();
    }

    public static void TrackEvent(TrackEventID id, Dictionary<string, string> values)
    {
        Analytics.Track(id.ToString(), values);
    }

    public static void TrackEventForAdjustIAB(double price)
    {
        Analytics.Track("AdjustIAB", new Dictionary<string, string> { { "price", price.ToString() } });
    }

    public static void TrackPayment(double price, string name)
    {
        Analytics.Track("Payment", new Dictionary<string, string> { { "price", price.ToString() }, { "name", name } });
    }
}
