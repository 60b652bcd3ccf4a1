/*
 * Switch options Auto, Burst and Semi, pinned to values 0 to 2.
 */
using UnityEngine;

public enum ShootSwitchType {Auto = 0, Burst = 1, Semi = 2}
