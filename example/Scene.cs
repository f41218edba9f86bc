using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds what Unity's scene and prefab files would hold. Each area adds its objects in its own
/// part; objects are made inactive, filled in, then activated in the order they were made (the
/// states' root last, so that the services listen before the states), so that Awake sees its
/// fields set.
/// </summary>
public static partial class ExampleScene
{
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Parent of the game states (children), as the scene's state machine object.
    /// </summary>
    public static GameObject States { get; private set; }

    public static void Build()
    {
        roots.Clear();
        States = Create("GameStates");

        BuildCore();
        BuildServices();
        BuildArena();
        BuildBots();
        BuildGameOver();

        roots.Remove(States);
        roots.Add(States);
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// A root object is made inactive and activated at the end of Build; a child is parented at
    /// once.
    /// </summary>
    public static GameObject Create(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        else
        {
            go.SetActive(false);
            roots.Add(go);
        }

        return go;
    }

    static partial void BuildCore();
    static partial void BuildServices();
    static partial void BuildArena();
    static partial void BuildBots();
    static partial void BuildGameOver();
}
