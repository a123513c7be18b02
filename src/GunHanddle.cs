/*
 * Keeps one gun from the Guns array visible and toggles a scope zoom that sets the camera field of
 * view to ZoomFOV and hides the current gun, restoring both on the next toggle.
 */
using UnityEngine;

public class GunHanddle : MonoBehaviour{


    public Camera FPScamera; 
    public int GunIndex;
    public GameObject[] Guns;
    public float ZoomFOV = 20;
    float normalFOV;
    bool zoomed;

    void Start(){

        SwitchGun(0);

    }

	void Update(){

       
      
    }

    void Hide(GameObject gameObject, bool show){

        gameObject.SetActive(show);

    }

    public void Zoom(){
        zoomed = !zoomed;
        if (zoomed){
            // The current FOV is saved on entry, so leaving zoom restores whatever FOV was in use.
            normalFOV = FPScamera.fieldOfView;
            FPScamera.fieldOfView = ZoomFOV;
        } else {
            FPScamera.fieldOfView = normalFOV;
        }
        Hide(Guns[GunIndex], !zoomed);
    }

      
    public void Reload()
    {
        if (zoomed) Zoom();
    }

    public void ZoomAdjust(int delta)
    {
        ZoomFOV += delta;
        if (zoomed) FPScamera.fieldOfView = ZoomFOV;
    }

    public void SwitchGun(int index){
        GunIndex = index;
        for (int i = 0; i < Guns.Length; i++) Hide(Guns[i], i == index);
    }
    // Switch Gun 
    public void SwitchGun(){
        // The index wraps around: with three guns, index 2 advances to 0.
        SwitchGun((GunIndex + 1) % Guns.Length);
    }
}
