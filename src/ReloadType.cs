/*
 * Reload kinds Mag and Shell, pinned to values 0 and 1.
 */
using UnityEngine;

public enum ReloadType {Mag = 0, Shell = 1}
