/*
 * Holds a serialized vibration ID, a provider reference and a started flag, and declares no
 * methods.
 */
using UnityEngine;

using UnittyPluginAccess;

public class VibrationStarter : MonoBehaviour {

    [SerializeField]
    private int vibrationID;
    private IsReadyAble vibrationProvider;

    private bool startedVibrations;
}
