/*
 * Writes fresnelFactor into the renderer's material as a float uniform at start, and again every
 * frame while realTimeUpdate is set, so inspector edits show live.
 */
using UnityEngine;

public class SimpleFresnel : MonoBehaviour
{

    public float fresnelFactor = 1;
    public bool realTimeUpdate = true;

    // Use this for initialization
    void Start()
    {
        setUniforms();
    }

    // Update is called once per frame
    void Update()
    {
        if (realTimeUpdate)
        {
            setUniforms();
        }
    }

    private void setUniforms()
    {
        transform.GetComponent<Renderer>().material.SetFloat("fresnelFactor", fresnelFactor);
    }
}
