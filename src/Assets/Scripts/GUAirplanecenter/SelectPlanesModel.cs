/*
 * Builds a preview of the selected plane under this object. It destroys any earlier model, loads
 * the prefab named by the selected plane's model entry, centres it, and scales it evenly to 62
 * divided by that model's length (a length of 31 gives a scale of 2). It then passes the new
 * transform to PlaneRotate, recolours up to eight named part materials, and sets the logo texture
 * and alpha, both from company entry 0.
 */
using UnityEngine;

public class SelectPlanesModel : BaseObject {

    GameObject modelling;
    Material[] partMaterial;
    Material modelLogo;

    void Start(){

    }

    public void LoadModelPlane(){
      // Removing the previous model keeps a single preview child when this method is called again.
      if(modelling!=null){
          Destroy(modelling);
      }

      modelling = (GameObject)Instantiate(Resources.Load<GameObject>("Airplane/Modelling/" + gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].name));
      modelling.transform.SetParent(transform);
      modelling.transform.localPosition = Vector3.zero;
      modelling.transform.localEulerAngles = Vector3.zero;
      // 複製模型尺寸
      modelling.transform.localScale = new Vector3 (62/gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length, 
                  62/gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length, 
                  62/gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length);
      
  

      modelling.layer = LayerMask.NameToLayer("UI");

      PlaneRotate cc = GetComponent<PlaneRotate>();
      // SendMessage calls setModelling on this GameObject's components, so the rotation works on
      // the new model.
      cc.SendMessage("setModelling",modelling.transform);

      // Clearing the slots stops materials from an earlier model being recoloured.
      partMaterial = new Material[8];
      for(int i=0; i<8; i++){
        partMaterial[i] = null;
      }

      Material[] ss = modelling.GetComponent<Renderer>().materials;

      for(int i=0; i<ss.Length; i++){
        // Reading Renderer.materials gives instance copies whose names end in " (Instance)".
        // Materials that match no name here are left unchanged.
        if(ss[i].name.Equals("body_1 (Instance)")){
          partMaterial[0] = ss[i];
        }
        else if(ss[i].name.Equals("body_2 (Instance)")){
          partMaterial[1] = ss[i];
        }
        else if(ss[i].name.Equals("body_3 (Instance)")){
          partMaterial[2] = ss[i];
        }
        else if(ss[i].name.Equals("wingTop (Instance)")){
          partMaterial[3] = ss[i];
        }
        else if(ss[i].name.Equals("enginebody (Instance)")){
          partMaterial[4] = ss[i];
        }
        else if(ss[i].name.Equals("backwing_1 (Instance)")){
          partMaterial[5] = ss[i];
        }
        else if(ss[i].name.Equals("backwing_2 (Instance)")){
          partMaterial[6] = ss[i];
        }
        else if(ss[i].name.Equals("body_4 (Instance)")){
          partMaterial[7] = ss[i];
        }
        else if(ss[i].name.Equals("logo (Instance)")){
          modelLogo = ss[i];
        }

        
      }

      for(int i=0; i<8; i++){
        if(partMaterial[i] != null){
          // Colour channels are stored as 0–255, so 255, 128, 0 becomes (1, 0.502, 0).
          partMaterial[i].color = new Color(gl.CompanyPlaneColor[0,i,0]/255f,
                                            gl.CompanyPlaneColor[0,i,1]/255f,
                                            gl.CompanyPlaneColor[0,i,2]/255f);
        }
      }

      // A negative index shows no_logo with alpha 0. Otherwise, for example, index 3 loads logo_3
      // fully opaque.
      if(gl.CompanyLogoIndex[0] < 0){
          modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
          Color c = modelLogo.color;
          c.a = 0;
          modelLogo.color = c;
      }
      else if(gl.CompanyLogoIndex[0] >= 0){
          modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_"+gl.CompanyLogoIndex[0].ToString()).texture);
          Color c = modelLogo.color;
          c.a = 1;
          modelLogo.color = c;
      }
    }
}
