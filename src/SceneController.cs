/*
 * Requests a target frame rate of 60 frames per second as soon as this component wakes.
 */
using Assets.Classes.Core;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
