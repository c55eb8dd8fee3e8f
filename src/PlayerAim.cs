/*
 * Turns the aim transform every frame. When the gyroscope is chosen and enabled, it turns by the
 * gyroscope's rotation rate. Otherwise it smooths stick and axis input toward a target angle. A
 * repeating timer started in Start picks new random offsets and adds them to that target. A higher
 * Focus makes the timer fire more often, so the aim drifts and the selected bow's stability sets
 * how far.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerAim : MonoBehaviour {

    public float smoothTime = 3f;

    float pointsDistance;
    float anglePoints;
    bool apuntando;

    Vector3 euler = new Vector3();
    float velX;
    float velY;
    int random_V = 0;
    int random_H = 0;

    bool usarAcelerometro = false;
    Vector3 startPos = new Vector3();

    // Use this for initialization
    void Start() {
        float timeVariacion = 1.1f - Player.instance.Focus * 0.1f;

        euler = transform.localEulerAngles;
        InvokeRepeating("PulsoDelOrto", 2f, timeVariacion);
    }

    // Update is called once per frame
    void Update() {
        if (GameSettings.aimOption == GameSettings.AimOptions.Gyroscope && Input.gyro.enabled) {
            transform.Rotate(-Input.gyro.rotationRateUnbiased.x, 0, Input.gyro.rotationRateUnbiased.z);

        } else {

            float variationMouseSensitivity = 60 + (Player.instance.Velocity * 4f);
            euler.x = Mathf.SmoothDamp(euler.x, (-CrossPlatformInputManager.GetAxis("Aim_V") + -Input.GetAxis("Vertical")) * variationMouseSensitivity + random_V, ref velX, smoothTime);
            euler.y = Mathf.SmoothDamp(euler.y, (CrossPlatformInputManager.GetAxis("Aim_H") + Input.GetAxis("Horizontal")) * variationMouseSensitivity + random_H, ref velY, smoothTime);
            transform.localEulerAngles = euler;
        }


    }

    void PulsoDelOrto() {
        // Example with stability 4: both bounds become -6/3 = -2 and 6/3 = 2. The int Random.Range
        // excludes its maximum, so it yields -2 to 1. A zero becomes 1, so the drift never rests
        // at zero.
        int stabilityValue = -10 + Player.instance.SelectedBow.BaseStability;
        int stabilityValue2 = 10 - Player.instance.SelectedBow.BaseStability;

        random_V = Random.Range(stabilityValue / 3, stabilityValue2 / 3);
        random_H = Random.Range(stabilityValue / 3, stabilityValue2 / 3);

        if (random_H == 0) { random_H = 1; }
        if (random_V == 0) { random_V = 1; }
    }

}
