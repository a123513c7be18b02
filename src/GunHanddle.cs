using UnityEngine;

public class GunHanddle : MonoBehaviour{


    public Camera FPScamera; 
    public int GunIndex;
    [HideInInspector]
    int temp;

    void Start(){

        // Always starts on gun index 0; the GunIndex field is not read here.
        temp = 0;
        SwitchGun(temp);

    }

	void Update(){

       
      
    }

    void Hide(GameObject gameObject, bool show){

		

    }

    public void Zoom(){
		
    }

      
    public void Reload()
    {
       
    }

    public void ZoomAdjust(int delta)
    {
       
    }

    public void SwitchGun(int index){
        
    }
    // Switch Gun 
    public void SwitchGun(){
        
    }
}
