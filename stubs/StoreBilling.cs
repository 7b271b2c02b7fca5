// Stand-in for the phone's store billing (in-app purchases), reached only through the game's
// NativeInterface. Every purchase answers unpaid unless a test sets paysNextPurchase.
using System;
using UnityEngine;

namespace PhoneServices
{
    public static class StoreBilling
    {
        // Stand-in switch for tests only: the next purchase pays, then it is off again.
        public static bool paysNextPurchase;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = paysNextPurchase;
            paysNextPurchase = false;
            Engine.Log("[store] purchase " + productId + (paid ? ": paid" : ": unpaid"));
            onResult(paid);
        }
    }
}
