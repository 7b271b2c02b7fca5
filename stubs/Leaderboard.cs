// Stand-in for the phone's leaderboard service, reached only through the game's NativeInterface:
// keeps the submitted scores and prints them, best first, when the board is shown.
using System.Collections.Generic;
using UnityEngine;

namespace PhoneServices
{
    public static class Leaderboard
    {
        // Every score submitted so far, in order.
        public static List<long> scores = new List<long>();

        public static void Submit(long score)
        {
            scores.Add(score);
            Engine.Log("[leaderboard] submit " + score);
        }

        public static void Show()
        {
            List<long> best = new List<long>(scores);
            best.Sort((a, b) => b.CompareTo(a));
            Engine.Log("[leaderboard] " + (best.Count > 0 ? string.Join(", ", best) : "no scores"));
        }
    }
}
