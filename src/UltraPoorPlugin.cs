/*
 * Turns a level's point total into a countdown and adds its own money step. While a level has
 * started, the plugin's Update subtracts one point from FinalRank's total whenever timer reaches
 * updateInterval, and attaches a MoneyUnnegativerMono to the player object once per level. When
 * GameProgressSaver.AddMoney runs outside custom levels, the Harmony prefix hands the amount to
 * that component, which adds it to the general progress object half a second later. Leaderboard
 * score submissions are skipped.
 */
using System;
using System.Collections;
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace P_Loss
{
    [BepInPlugin("BrataTro.Ultrakill.UltraPoor", "UltraPoor", "1.0.0")]
    public class UltraPoorPlugin
        : BaseUnityPlugin
    {
        private float timer = 0f;
        /// <summary>
        /// A frame lasts far longer than this, so the check in Update passes almost every frame,
        /// and timer is reset to zero rather than reduced, giving about one point per frame, e.g.
        /// 60 a second at 60 fps.
        /// </summary>
        private const float updateInterval = 0.001f;
        private bool playerSearched = false;
        /// <summary>
        /// Never reset, so the warning is sent only on the first 250 main-menu frames of a session.
        /// </summary>
        private float warningFrames = 0f;


        /// <summary>
        /// Applies each Harmony patch in this assembly, then logs the current money.
        /// </summary>
        public void Start()
        {
            var harmony = new Harmony("BrataTro.UltraPoor");
            harmony.PatchAll();

            Debug.Log("Money: " + GameProgressSaver.GetMoney());
        }

        private void Update()
        {
            if (SceneHelper.CurrentScene == "Main Menu") 
            { 
                if (warningFrames < 250)
                {
                    MonoSingleton<HudMessageReceiver>.Instance.SendHudMessage("The UltraDebt mod makes the total amount of P you will recive from a level go down by 1 every millisecond (It can go Negative) \n using a alternate save or a backup of your save is reccomended.", "", "", 0, true);
                    warningFrames++;
                    
                }
                
            }
            // Any exception thrown in this block is swallowed, so Update keeps running on later
            // frames.
            try
            {

                if (MonoSingleton<StatsManager>.Instance.levelStarted)
                {
                    timer += Time.deltaTime;
                    if (playerSearched == false)
                    {
                        NewMovement Player = UnityEngine.Object.FindObjectOfType<NewMovement>();
                        Debug.Log("New Movement may or may not have been found");
                        if (Player != null && playerSearched == false)
                        {
                            Player.gameObject.AddComponent<MoneyUnnegativerMono>();
                        }
                        // Set even when no NewMovement was found, so the search runs once a level and
                        // MoneyPatch then finds no component.
                        playerSearched = true;
                        Debug.Log("MoneyNetaiverMono added!");
                    }
                    if (timer >= updateInterval)
                    {
                        MonoSingleton<FinalRank>.Instance.totalPoints -= 1;
                        Debug.Log("Deducted points");

                        timer = 0f;
                        
                    }
                }
                else
                {
                    // Clearing the flag outside a level lets the next level search for its player
                    // again.
                    playerSearched = false;
                }
            }
            catch(Exception) { }
        }
    }

    [HarmonyPatch(typeof(GameProgressSaver), "AddMoney")]
    public static class MoneyPatch
    {
        /// <summary>
        /// Returns void, so AddMoney itself still runs after this prefix.
        /// </summary>
        [HarmonyPrefix]
        public static void Prefix(ref int money)
        {
            // Custom levels are left to AddMoney alone.
            if (SceneHelper.IsPlayingCustom)
            {
                return;
            }
            Debug.Log("Fixing Money");
            if (UnityEngine.Object.FindObjectOfType<MoneyUnnegativerMono>() != null)
            {
                UnityEngine.Object.FindObjectOfType<MoneyUnnegativerMono>().StartFixMoney(money);
            }
            else
            {
                Debug.Log("Failed at fixing Money");
            }
        }
    }

    [HarmonyPatch]
    public static class NoLeaderboard
    {
        [HarmonyPatch(typeof(LeaderboardController), "SubmitCyberGrindScore")]
        [HarmonyPrefix]
        public static bool OnSubmitCyberGrindScore()
        {
            // Returning false from a prefix skips the original method, so no score is submitted.
            return false;
        }
        [HarmonyPatch(typeof(LeaderboardController), "SubmitLevelScore")]
        [HarmonyPrefix]
        public static bool OnSubmitLevelScore()
        {
            // Same as above for level scores.
            return false;
        }
    }

    public class MoneyUnnegativerMono : MonoBehaviour 
    {

        public void StartFixMoney(int money)
        {
            StartCoroutine(FixMoney(money));
        }

        /// <summary>
        /// Takes the progress object before the wait and writes to it 0.5 scaled seconds later,
        /// adding money to whatever value it holds by then.
        /// </summary>
        private IEnumerator FixMoney(int money)
        {
            Debug.Log("Fixed Money");
            GameProgressMoneyAndGear progress = GameProgressSaver.GetGeneralProgress();
            yield return new WaitForSeconds(0.5f);
            progress.money = progress.money + money; 
        }

    }
}
