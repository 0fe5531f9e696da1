/*
 * When enabled, this component rebuilds its child aircraft from a randomly drawn model, paints it
 * with a random company's colours and logo, and moves it to a fixed stand for airport levels 4 to
 * 7. SetPlaneModel computes the height and axis offsets first, and setParkingPosition reads them
 * straight afterwards. Global is resolved by tag in Awake so both methods can use it.
 */
using UnityEngine;

public class ParkingPlane2 : MonoBehaviour {

    private Global gl;
    /// <summary>
    /// The Y position for the stand, which is never below 2.5.
    /// </summary>
    private float baseHeight;
    /// <summary>
    /// The X and Z shifts in the object's own frame, taken from wing span and length compared with
    /// PlaneInfo entry 28.
    /// </summary>
    private float offsetPosX;
    private float offsetPosZ;
    private Material modelLogo;
    /// <summary>
    /// Eight recolourable part slots, indexed like CompanyPlaneColor's second dimension.
    /// </summary>
    private Material[] partMaterial = new Material[8];

    void Awake()
    {
        gl = GameObject.FindWithTag("Global").GetComponent<Global>();
    }

    void OnEnable()
    {
        SetPlaneModel();
        // The order matters: this reads baseHeight and the offsets that SetPlaneModel sets.
        setParkingPosition();

        // The AudioSource is switched to match the sound flag each time the object is enabled.
        if (SceneLoader.gl.SoundOn == 0) GetComponent<AudioSource>().enabled = false;
        else GetComponent<AudioSource>().enabled = true;
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }

    private void SetPlaneModel()
    {
        // The old model is destroyed at the end of the frame, so it still exists while the
        // replacement is added.
        if (transform.FindChild("Plane") != null)
            Destroy(transform.FindChild("Plane").gameObject);

        // Change plane model
        int modelIdx = UnityEngine.Random.Range(0, gl.CurrentRunningPlaneModelNum);
        // modelIdx covers 0 to CurrentRunningPlaneModelNum - 1. The PlaneInfo name found through
        // CurrentRunningPlaneModelIdx gives the prefab path.
        GameObject plane = (GameObject)Instantiate(Resources.Load<GameObject>("Airplane/Modelling/" + (gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[modelIdx]].name)));
        plane.name = "Plane";
        plane.transform.SetParent(transform);
        plane.transform.localPosition = Vector3.zero;
        plane.transform.localEulerAngles = Vector3.zero;
        plane.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        plane.layer = 08;

        // Names are compared with the " (Instance)" suffix because .materials returns per-renderer
        // copies.
        Material[] partsMat = plane.GetComponent<Renderer>().materials;
        for (int i = 0; i < partsMat.Length; i++)
        {
            if (partsMat[i].name.Equals("body_1 (Instance)")) partMaterial[0] = partsMat[i];
            else if (partsMat[i].name.Equals("body_2 (Instance)")) partMaterial[1] = partsMat[i];
            else if (partsMat[i].name.Equals("body_3 (Instance)")) partMaterial[2] = partsMat[i];
            else if (partsMat[i].name.Equals("wingTop (Instance)")) partMaterial[3] = partsMat[i];
            else if (partsMat[i].name.Equals("enginebody (Instance)")) partMaterial[4] = partsMat[i];
            else if (partsMat[i].name.Equals("backwing_1 (Instance)")) partMaterial[5] = partsMat[i];
            else if (partsMat[i].name.Equals("backwing_2 (Instance)")) partMaterial[6] = partsMat[i];
            else if (partsMat[i].name.Equals("body_4 (Instance)")) partMaterial[7] = partsMat[i];
            else if (partsMat[i].name.Equals("logo (Instance)")) modelLogo = partsMat[i];
        }

        // set color
        int acount = 0;
        // Company 0 joins the draw only when row 0 of UserAirport has used slots at this city.
        if (gl.UserAirport[0, gl.SelectedCityforAirport].used_slot > 0)
        {
            acount = 0;
        }
        else
        {
            acount = 1;
        }
        int compIdx = UnityEngine.Random.Range(acount, gl.TotalPlayerNum);
        for (int i = 0; i < 8; i++)
        {
            if (partMaterial[i] != null)
            {
                // Components of 0 to 255 are scaled to 0 to 1; a negative component keeps the
                // model's own colour.
                if (gl.CompanyPlaneColor[compIdx, i, 0] >= 0 && gl.CompanyPlaneColor[compIdx, i, 1] >= 0 && gl.CompanyPlaneColor[compIdx, i, 2] >= 0)
                    partMaterial[i].color = new Color((float)((float)gl.CompanyPlaneColor[compIdx, i, 0] / 255f), (float)((float)gl.CompanyPlaneColor[compIdx, i, 1] / 255f), (float)((float)gl.CompanyPlaneColor[compIdx, i, 2] / 255f));
            }
        }

        if (modelLogo != null)
        {
            // A negative CompanyLogoIndex hides the logo with an alpha-0 no_logo texture;
            // otherwise logo_<index> is applied at full alpha.
            if (compIdx == 0)
            {
                if (gl.CompanyLogoIndex[0] < 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
                    Color color = Color.white;
                    color.a = 0;
                    modelLogo.color = color;
                }
                else if (gl.CompanyLogoIndex[0] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[0]).texture);
                    Color color = modelLogo.color;
                    color.a = 1;
                    modelLogo.color = color;
                }
            }
            else
            {
                if (gl.CompanyLogoIndex[compIdx] < 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/no_logo").texture);
                    Color color = Color.white;
                    color.a = 0;
                    modelLogo.color = color;
                }
                else if (gl.CompanyLogoIndex[compIdx] >= 0)
                {
                    modelLogo.SetTexture("_MainTex", Resources.Load<Sprite>("Sprite/Logo/logo_" + gl.CompanyLogoIndex[compIdx]).texture);
                    Color color = modelLogo.color;
                    color.a = 1;
                    modelLogo.color = color;
                }
            }
        }

        // For example, a height 5.295 below entry 28 gives 8.5 - 3 = 5.5, and larger gaps bottom
        // out at 2.5.
        baseHeight = 8.5f - ((gl.PlaneInfo[28].height - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[modelIdx]].height) / 1.765f);
        if (baseHeight <= 2.5f)
        {
            baseHeight = 2.5f;
        }
        // A wing span gap of 62.96 gives an X offset of 2; the Z offset is the length gap divided
        // by 3.
        offsetPosX = (gl.PlaneInfo[28].wing_span - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[modelIdx]].wing_span) / 31.48f;
        offsetPosZ = (gl.PlaneInfo[28].length - gl.PlaneInfo[gl.CurrentRunningPlaneModelIdx[modelIdx]].length) / 3;
    }

    private void setParkingPosition()
    {
        // Each level sets a position and yaw before a Self-space Translate, which moves along the
        // rotated axes, and the X sign varies by stand.
        if (gl.AirportInfo[gl.SelectedCityforAirport].level == 4)
        {
            transform.localPosition = new Vector3(546.5f, baseHeight, -339f);
            transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            transform.Translate(offsetPosX, 0f, offsetPosZ, Space.Self);
        }
        else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5)
        {
            transform.localPosition = new Vector3(474f, baseHeight, -369f);
            transform.localEulerAngles = new Vector3(0f, 240f, 0f);
            transform.Translate(-offsetPosX, 0f, offsetPosZ, Space.Self);
        }
        else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6)
        {
            transform.localPosition = new Vector3(506f, baseHeight, -398f);
            transform.localEulerAngles = new Vector3(0f, 166f, 0f);
            transform.Translate(offsetPosX, 0f, offsetPosZ, Space.Self);
        }
        else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7)
        {
            transform.localPosition = new Vector3(410f, baseHeight, -235f);
            transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            transform.Translate(offsetPosX, 0f, offsetPosZ, Space.Self);
        }
        else
        {
            // Levels below 4 or unknown levels keep the current transform.
            return;
        }
    }
}
