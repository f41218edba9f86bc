using System;
using System.Linq;
using System.Reflection;
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using EasyMobile;
using UnityEngine;

/// <summary>
/// Builds the scene, runs a few frames so that it starts, then runs the steps of the arguments:
/// frames:N, hold:KEY:N (the key held for N frames), click:Type.Method (a public handler on the
/// scene object of that type, as a button would call it), ad:Interstitial or ad:Rewarded (the device's ad
/// network has that ad ready), rating:ACTION (the user's answer in the native rating dialog, a
/// MobileNativeRatingRequest.UserAction name). Ends with one line on the run.
/// </summary>
public static class Program
{
    const int StartFrames = 5;

    public static int Main(string[] args)
    {
        ExampleScene.Build();
        EngineHost.RunFrames(StartFrames);

        foreach (string step in args)
        {
            RunStep(step);
        }

        Console.WriteLine(DescribeRun());
        return 0;
    }

    static void RunStep(string step)
    {
        string[] parts = step.Split(':');

        switch (parts[0])
        {
            case "frames":
                EngineHost.RunFrames(int.Parse(parts[1]));
                break;

            case "hold":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[1]);
                EngineHost.PressKey(key);
                EngineHost.RunFrames(int.Parse(parts[2]));
                EngineHost.ReleaseKey(key);
                break;

            case "click":
                Click(parts[1]);
                break;

            case "ad":
                if (parts[1] == "Rewarded")
                {
                    AdManager.SetRewardedAdReady(true);
                }
                else
                {
                    AdManager.SetInterstitialAdReady(true);
                }
                break;

            case "rating":
                MobileNativeRatingRequest.UserAction action = (MobileNativeRatingRequest.UserAction)Enum.Parse(typeof(MobileNativeRatingRequest.UserAction), parts[1]);
                MobileNativeRatingRequest.AnswerRatingDialog(action);
                break;

            default:
                throw new ArgumentException("Unknown step: " + step);
        }
    }

    static void Click(string handler)
    {
        int dot = handler.LastIndexOf('.');
        string typeName = handler.Substring(0, dot);
        string methodName = handler.Substring(dot + 1);

        Type type = typeof(Gameplay).Assembly.GetTypes().First(t => t.Name == typeName);
        UnityEngine.Object target = UnityEngine.Object.FindObjectOfType(type);
        MethodInfo method = type.GetMethod(methodName, Type.EmptyTypes);

        method.Invoke(target, null);
    }

    static string DescribeRun()
    {
        GameStateBase state = SingletonEntity<GameStates>.Instance.CurrentState;
        Gameplay gameplay = ExampleScene.GameplayState;

        string units = string.Join(", ", gameplay.CurrentUnits
            .Where(unit => unit != null)
            .Select(unit => string.Format("{0} {1:0.00}%", unit.Name, gameplay.GetUnitTerritory(unit))));

        return string.Format("state={0} territory={1:0.00}% kills={2} units={3} [{4}]",
            state != null ? state.GetType().Name : "none",
            gameplay.PlayerTerritory,
            gameplay.UnitsEaten,
            gameplay.CurrentUnits.Count(unit => unit != null),
            units);
    }
}
