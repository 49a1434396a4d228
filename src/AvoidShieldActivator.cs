/*
 * Holds three inspector-assigned object references and has no behaviour of its own.
 */
using UnityEngine;

public class AvoidShieldActivator : MonoBehaviour
{
    public GameObject shields;
    public GameObject avoiders;
    public GameObject pickupMagnet;
}
