/*
 * Puts a white-painted 3D model of the aircraft chosen in gl.BuyPlaneIdx under this object while
 * the object is enabled, and passes its transform to the sibling PlaneRotate component. The model
 * is removed again when the object is disabled.
 */
using UnityEngine;

public class PlaneModel : MonoBehaviour 
{
    GameObject model_plane;
    void OnEnable() 
    {
        var gl = SceneLoader.gl;
        GameObject prefab = Resources.Load<GameObject>("Airplane/Modelling/" + gl.PlaneInfo[gl.BuyPlaneIdx].name);
        model_plane = Instantiate(prefab);
        model_plane.transform.SetParent(this.transform);
        // The scale is the ratio of entry 141's length to the chosen model's length, so longer
        // aircraft are drawn smaller.
        model_plane.transform.localScale = Vector3.one * (gl.PlaneInfo[141].length / gl.PlaneInfo[gl.BuyPlaneIdx].length);
        model_plane.transform.localPosition = Vector3.zero;
        model_plane.transform.localEulerAngles = Vector3.zero;

        model_plane.layer = LayerMask.NameToLayer("UI");
        string[] colorNames = { "body_1 (Instance)", "body_2 (Instance)", "body_3 (Instance)", "wingTop (Instance)", "enginebody (Instance)", "backwing_1 (Instance)", "backwing_2 (Instance)", "body_4 (Instance)", "logo (Instance)" };

        // Each material whose name matches a listed part is painted white. The logo material, j ==
        // 8, is given zero alpha instead.
        Material[] mats = model_plane.GetComponent<Renderer>().materials;
        for (int i = 0; i < mats.Length; i++)
        {
            for (int j = 0; j < colorNames.Length; ++j)
            {
                if (mats[i].name.Equals(colorNames[j]))
                {
                    if (j == 8)
                    {
                        mats[i].color = new Color(1, 1, 1, 0);
                    }
                    else
                    {
                        mats[i].color = Color.white;
                    }

                    break;
                }
            }
        }

        PlaneRotate script = gameObject.GetComponent<PlaneRotate>();
        // PlaneRotate receives the model's transform through SendMessage, under the method name
        // setModelling.
        script.SendMessage("setModelling", model_plane.transform);
    }

    void OnDisable() 
    {
        // This check skips the destroy when no model was created. Clearing the field afterwards
        // lets the next OnEnable start fresh.
        if (model_plane != null)
        {
            Destroy(model_plane);
            model_plane = null;
        }
    }
}
