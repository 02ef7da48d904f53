// Plain stand-ins for the hosts: BepInEx, the Unity engine and the game.
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The GUID, name and version are discarded here, while BepInEx keeps them as the plugin's
        /// metadata.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BaseUnityPlugin : MonoBehaviour { }
}

namespace UnityEngine
{
    public class Object
    {
        public static readonly List<MonoBehaviour> Live = new();
        internal static float clock;

        public static T FindObjectOfType<T>() => Live.OfType<T>().FirstOrDefault();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            foreach (var behaviour in Live.ToArray())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
                // A routine that yields null from Update gets zero delay and resumes in that same
                // frame here, unlike Unity, which resumes it on the next frame.
                foreach (var routine in behaviour.routines.Where(r => r.Value <= clock).ToArray())
                {
                    behaviour.StartCoroutine(routine.Key);
                }
            }
        }
    }

    public class GameObject : Object
    {
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            Live.Add(component);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        internal bool started;
        internal readonly Dictionary<IEnumerator, float> routines = new();

        public GameObject gameObject;

        public void StartCoroutine(IEnumerator routine)
        {
            routines.Remove(routine);
            if (routine.MoveNext())
            {
                routines[routine] = clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0f);
            }
        }

        internal void Call(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class WaitForSeconds(float seconds)
    {
        internal readonly float seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

public class MonoSingleton<T> : MonoBehaviour
{
    public static T Instance => FindObjectOfType<T>();
}

public class GameProgressMoneyAndGear
{
    public int money;
}

public static class GameProgressSaver
{
    private static readonly GameProgressMoneyAndGear progress = new();

    public static GameProgressMoneyAndGear GetGeneralProgress() => progress;

    public static int GetMoney() => progress.money;

    public static void AddMoney(int money) => progress.money += money;
}

public static class SceneHelper
{
    public static string CurrentScene;
    public static bool IsPlayingCustom;
}

public class HudMessageReceiver : MonoSingleton<HudMessageReceiver>
{
    public void SendHudMessage(string message, string hint, string extra, int delay, bool silent) => Console.WriteLine(message);
}

public class StatsManager : MonoSingleton<StatsManager>
{
    public bool levelStarted;
}

public class FinalRank : MonoSingleton<FinalRank>
{
    public int totalPoints;
}

public class NewMovement : MonoBehaviour { }

public class LeaderboardController : MonoBehaviour
{
    public void SubmitLevelScore() => Console.WriteLine("Level score submitted");

    public void SubmitCyberGrindScore() => Console.WriteLine("Cyber Grind score submitted");
}
