/*
 * Orbits a camera around the world origin and sets its background colour, updating in LateUpdate.
 * When DataDisplay has a current creature, the camera follows it. Otherwise, dragging with the
 * mouse spins the camera and the scroll wheel eases its distance from the origin between
 * minAltitude and maxAltitude. The background blends the sky and space gradients by light angle
 * and altitude. ScrnVel and Altitude carry motion across frames and between both modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldCameraMover : MonoBehaviour {
    
    public float maxAltitude;
	public float minAltitude;
    private float Altitude = 100;
    private float targetAltitude;
    public float rotationSpeedMax = 90;
    public float rotationSpeedMin = 10;
    public float maxXOff;
    public float minXOff = -60;
    public float minCreatureDist = 0.5f;
    public float maxCreatureDist = 2;
    public float heightOffset = .5f;
    public AnimationCurve CamSideViewCurve;
    private Vector2 ScrnVel;
    private Camera cam;
    private Light light;
    public Gradient SkyColor;
    public Gradient SpaceColor;
    private Quaternion targetRotation;
    private Vector3 targetPosition;

    void Start() {
        // Starts halfway between the limits; for example, limits of 50 and 150 give 100.
        Altitude = Mathf.Lerp(maxAltitude, minAltitude, .5f);
        targetAltitude = Altitude; 
        light = FindObjectOfType<Light>();
        cam = GetComponent<Camera>();
    }

    void LateUpdate() {

        // lerpAlt runs from 0 at minAltitude to 1 at maxAltitude, so dragging turns faster the
        // farther out the camera is.
        float lerpAlt = Mathf.InverseLerp(minAltitude, maxAltitude, Altitude);
        float rotate = Mathf.Lerp(rotationSpeedMin, rotationSpeedMax, lerpAlt);
        if (DataDisplay.instance.curData != null) {
            CreatureMove();
        }
        else {
            WorldMove(lerpAlt, rotate);
        }

        // Dot product of the camera-to-origin direction and the light's forward, mapped from -1..1
        // to 0..1 on the next line; for example, 0 becomes 0.5.
        float lightDot = Vector3.Dot(transform.position.normalized * -1, light.transform.forward);
        float skyLerp = Mathf.InverseLerp(-1, 1, lightDot);
        Color skyColor = SkyColor.Evaluate(skyLerp);
        Color spaceColor = SpaceColor.Evaluate(skyLerp);
        cam.backgroundColor = Color.Lerp(skyColor, spaceColor, CamSideViewCurve.Evaluate(lerpAlt));
    }

    void WorldMove(float rotSpeedLerp, float rotSpeed) {
        if (Input.GetKey(KeyCode.Mouse0)) {
            // While the button is held, velocity follows the mouse directly; after release it
            // decays toward zero by deltaTime each frame.
            ScrnVel.x = Input.GetAxis("Mouse X") * Time.deltaTime * rotSpeed;
            ScrnVel.y = -Input.GetAxis("Mouse Y") * Time.deltaTime * rotSpeed;
        }
        else {
            ScrnVel = Vector2.MoveTowards(ScrnVel, Vector2.zero, Time.deltaTime);
        }

        transform.RotateAround(Vector3.zero, transform.up, ScrnVel.x);
        // Re-aiming at the origin after each orbit step keeps the next RotateAround axis current.
        transform.LookAt(Vector3.zero, transform.up);
        transform.RotateAround(Vector3.zero, transform.right, ScrnVel.y);
        transform.LookAt(Vector3.zero, transform.up);
        targetAltitude += -Input.GetAxis("Mouse ScrollWheel");
        targetAltitude = Mathf.Clamp(targetAltitude, minAltitude, maxAltitude);
        // Eases toward the clamped target by a fraction of the gap each frame instead of jumping.
        Altitude = Mathf.Lerp(Altitude, targetAltitude, Time.deltaTime * 5);
        // Keeps the direction and sets the distance from the origin to Altitude.
        transform.position = transform.position.normalized * Altitude;
        // Tilts the camera about its own position by an angle between minXOff and maxXOff, chosen
        // by the curve at the current altitude.
        transform.RotateAround(transform.position, transform.right, Mathf.Lerp(minXOff, maxXOff, CamSideViewCurve.Evaluate(rotSpeedLerp)));
    }

    void CreatureMove() {
        // Keeps the altitude in step with the real distance, so returning to world mode doesn't
        // jump.
        targetAltitude = Altitude = transform.position.magnitude;
        CreatureData data = DataDisplay.instance.curData;
        if (data == null)
            return;

        if (Input.GetKeyDown(KeyCode.Mouse0)) {
            // A click clears the selection, and world mode resumes next frame.
            DataDisplay.instance.curData = null;
            return;
        }

        minCreatureDist = data.minDistance;
        maxCreatureDist = data.maxDistance;
        heightOffset = data.heightOff;
        ScrnVel.x = Mathf.MoveTowards(ScrnVel.x, 0, Time.deltaTime);

        transform.position = Vector3.Lerp(transform.position, transform.position.normalized * (data.transform.position.magnitude + heightOffset), Time.deltaTime);
        // Uses the creature's local frame with height dropped, so only horizontal distance is
        // checked against the limits.
        Vector3 posRelToCreature = data.transform.InverseTransformPoint(transform.position);
        posRelToCreature.y = 0;
        if (posRelToCreature.magnitude > maxCreatureDist) {
            ScrnVel.y = Mathf.Lerp(ScrnVel.y, posRelToCreature.magnitude, Time.deltaTime * 10);
        }
        else if (posRelToCreature.magnitude < minCreatureDist) {
            // When the camera is too close, pitch velocity eases toward -5.
            ScrnVel.y = Mathf.Lerp(ScrnVel.y, -5, Time.deltaTime);
        }
        else {
            ScrnVel.y = Mathf.MoveTowards(ScrnVel.y, 0, Time.deltaTime * 5);
        }
        transform.position = Vector3.Lerp(transform.position, transform.position.normalized * (data.transform.position.magnitude + heightOffset), Time.deltaTime);
        transform.RotateAround(Vector3.zero, transform.right, ScrnVel.y * Time.deltaTime);
        transform.RotateAround(data.transform.position, data.transform.up, ScrnVel.x * Time.deltaTime);
        transform.LookAt(data.transform.position + (data.transform.up * data.heightOff * .5f), transform.position.normalized);
    }
}
