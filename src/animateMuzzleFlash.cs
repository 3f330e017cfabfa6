/*
 * Flickers a muzzle flash: every 1/LightFrequency seconds it rescales the object randomly, rolls
 * it on Z and enables its Light.
 */
using UnityEngine;

public class animateMuzzleFlash: MonoBehaviour { 
    float lastShoot;
    public float LightFrequency=10;
    void Start(){
        lastShoot=Time.time;
    }
    void Update(){
        //animate
        if  (Time.time  >  lastShoot + (1/LightFrequency)){
            // Example: with frequency 10 the flash changes at most every 0.1 seconds, to a scale
            // between 0.3 and 1.
            transform.localScale = Vector3.one * Random.Range(.3f,1f); 
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,Random.Range(5f,50f));
            // The Light component must exist on this object, or this access throws.
            GetComponent(typeof (Light)).light.enabled = true;
            lastShoot=Time.time;
        }
        else if (Time.time > lastShoot + (30/LightFrequency)){ 
           GetComponent(typeof (Light)).light.enabled = false;
        }
    }
}
