/*
 * Builds the 3D model of the selected plane under this object when PlaneDetail.Start sends
 * LoadModelPlane, and paints it in company 0's colors and logo. The prefab is loaded by the
 * model's name, scaled to a fixed size and handed to the PlaneRotate component on the same object,
 * which receives its transform through setModelling.
 */
using UnityEngine;

public class PlaneDetailModel : BaseObject {
    private GameObject modelling;

    /// <summary>
    /// Eight colorable parts matched by material name; slots with no matching material stay null
    /// and are skipped when coloring.
    /// </summary>
    private Material[] partMaterial;
    private Material modelLogo;

    void Start()
    {
        
    }

    /// <summary>
    /// Destroys any model built earlier, so calling it again rebuilds for the current
    /// gl.SelectedPlaneIndex.
    /// </summary>
    public void LoadModelPlane()
    {
        if(this.modelling != null)
        {
            GameObject.Destroy(this.modelling);
        }

        modelling = Instantiate(Resources.Load<GameObject>("Airplane/Modelling/" + gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].name));

        modelling.transform.SetParent(transform);
        modelling.transform.localPosition = Vector3.zero;
        modelling.transform.localEulerAngles = Vector3.zero;
        // Uniform scale of 62 divided by the model length makes every plane appear the same size,
        // e.g. a 31 m plane gets scale 2 and a 62 m plane scale 1.
        modelling.transform.localScale = new Vector3(
                                                     62.0f / gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length,
                                                     62.0f / gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length,
                                                     62.0f / gl.PlaneInfo[gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model].length);
        // Only the root object gets the UI layer; setting a layer does not change the children.
        modelling.layer = LayerMask.NameToLayer("UI");

        PlaneRotate rotateScript = transform.GetComponent<PlaneRotate>();
        rotateScript.SendMessage("setModelling", modelling.transform);

        partMaterial = new Material[8];

        for(int j = 0; j < 8; j++)
        {
            partMaterial[j] = null;
        }

        //load Material
        Material[] equippedMaterials = modelling.GetComponent<Renderer>().materials;
        for(int i = 0; i < equippedMaterials.Length; i++)
        {
            if (equippedMaterials [i].name.Equals("body_1 (Instance)")) {
                partMaterial [0] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("body_2 (Instance)")) {
                partMaterial [1] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("body_3 (Instance)")) {
                partMaterial [2] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("wingTop (Instance)")) {
                partMaterial [3] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("enginebody (Instance)")) {
                partMaterial [4] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("backwing_1 (Instance)")) {
                partMaterial [5] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("backwing_2 (Instance)")) {
                partMaterial [6] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("body_4 (Instance)")) {
                partMaterial [7] = equippedMaterials [i];
            } else if (equippedMaterials [i].name.Equals("logo (Instance)")) {
                modelLogo = equippedMaterials [i];
            }
        }

        //apply color
        for(int i = 0; i < 8; i++)
        {
            if(partMaterial[i] != null)
            {
                // Colors come from company 0's table as 0 to 255 components per part slot, divided
                // by 255 for Unity's 0 to 1 range.
                partMaterial[i].color =
                    new Color(gl.CompanyPlaneColor[0, i, 0] / 255.0f,
                              gl.CompanyPlaneColor[0, i, 1] / 255.0f,
                              gl.CompanyPlaneColor[0, i, 2] / 255.0f);
            }
        }

        //apply logo
        if(gl.CompanyLogoIndex[0] < 0)
        {
            modelLogo.SetTexture("_MainTex",
                                 Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
            Color tempColor = modelLogo.color;
            tempColor.a = 0.0f;
            modelLogo.color = tempColor;
        }
        else if(gl.CompanyLogoIndex[0] >= 0)
        {
            modelLogo.SetTexture("_MainTex",
                                 Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0]).texture);
            Color tempColor = modelLogo.color;
            tempColor.a = 1.0f;
            modelLogo.color = tempColor;
        }
    }
}
