/*
 * Draws mouse sensitivity, smoothing, ammo, wave and enemies-left labels with immediate-mode GUI
 * on a fixed 1024x768 layout scaled to the screen. Instance() returns null until an instance's
 * Start has run, then the last one started; the class only displays its public counters and never
 * changes them.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
    public float x = 0;
    public float y = 0;
    public float x1 = 10;
    public float y1 = 10;

    public int currentWeaponAmmo = 0;
    public int currentAmmoHolding = 0;
    public int waveCount = 0;
    public int enemiesLeft = 0;

    public float sensativityVal = 0;
    public float smoothingValue = 0;

    static InGameGUI instance;

    public static InGameGUI Instance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    void OnGUI()
    {
        Matrix4x4 oldMatrix, newMatrix;
        var xRes = 1024;
        var yRes = 768;

        oldMatrix = GUI.matrix;
        // At 1920x1080 the scale is 1.875 by 1.40625, so the ammo label placed at x 965 lands near
        // pixel 1809.
        newMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f * Screen.width / xRes, 1f * Screen.height / yRes, 1f));
        GUI.matrix = newMatrix;

        // F1 keeps one decimal, so 3.14159 shows as 3.1.
        GUI.Label(new Rect(450, 10, 200, 20), "Sensativity: " + sensativityVal.ToString("F1"));
        GUI.Label(new Rect(450, 20, 200, 20), "Smoothing: " + smoothingValue.ToString());

        GUI.Label(new Rect(965, 730, 200, 20), currentWeaponAmmo.ToString() + " / " + currentAmmoHolding.ToString());

        GUI.Label(new Rect(10, 710, 200, 20), "Wave: " + waveCount.ToString());
        GUI.Label(new Rect(10, 730, 200, 20), "Enemies Left: " + enemiesLeft.ToString());

        GUI.matrix = oldMatrix;
    }
}
