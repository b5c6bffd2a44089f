/*
 * Registers the current activity with ImmersiveMode when this component wakes.
 */
using UnityEngine;

public class ImmersiveModeInitializer : MonoBehaviour
{
    void Awake()
    {
        ImmersiveMode.AddCurrentActivity();
    }
}
