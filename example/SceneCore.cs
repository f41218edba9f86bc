/*
 * Adds SceneController and RoseGame objects and a GameStates component on the shared States
 * object.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.States;

public static partial class ExampleScene
{
    static partial void BuildCore()
    {
        Create("SceneController").AddComponent<SceneController>();
        Create("RoseGame").AddComponent<RoseGame>();
        States.AddComponent<GameStates>();
    }
}
