/*
 * Builds a freshly chosen plane model under this object on every enable, colours its parts and
 * logo from a randomly drawn company, and parks it according to airport level 5, 6 or 7.
 * SetPlaneModel derives baseHeight, offsetPosX and offsetPosZ from the model's size relative to
 * PlaneInfo[28], which setParkingPosition needs, so OnEnable runs them in that order.
 */
using UnityEngine;

public class ParkingPlane5 : MonoBehaviour
{
	Global gl;

	float baseHeight;
	float offsetPosX;
	float offsetPosZ;

	Material modelLogo;
	/// <summary>
	/// Part slots 0 to 7 follow the name checks below and the second index of CompanyPlaneColor.
	/// They persist across enables.
	/// </summary>
	Material[] partMaterial = new Material[8];

	void Awake()
	{
		gl = GameObject.FindWithTag ("Global").GetComponent<Global> ();
	}

	void OnEnable()
	{
		SetPlaneModel ();
		setParkingPosition ();
		
		if (SceneLoader.gl.SoundOn == 0) {
			GetComponent<AudioSource>().enabled = false;
		}
		else{
			GetComponent<AudioSource>().enabled = true;
		}
				
	}

	void OnDisable()
	{
		gameObject.SetActive (false);
	}
	
	void SetPlaneModel()
	{
		if(transform.FindChild("Plane")!=null)
		{
			Destroy(transform.FindChild("Plane").gameObject);
		}

		// model random
		int tmpModel = Random.Range (0, gl.CurrentRunningPlaneModelNum);
	
		GameObject plane;
		// The prefab path is "Airplane/Modelling/" plus the PlaneInfo name of the chosen model.
		plane = Instantiate (Resources.Load<GameObject> ("Airplane/Modelling/" + gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [tmpModel]].name)) as GameObject;


		plane.transform.parent = transform;
		plane.transform.localPosition = Vector3.zero;
		plane.transform.localEulerAngles = Vector3.zero;
		plane.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		// This name is what FindChild looks up on the next enable to destroy the previous model.
		plane.name = "Plane";
		plane.layer = 8;

		// Per-renderer instanced copies, named with the " (Instance)" suffix, so tinting stays on
		// this plane.
		Material[] materials = plane.GetComponent<Renderer> ().materials;
		
		
		for (int i=0; i<materials.Length; i++) {
			
			if (materials [i].name.Equals ("body_1 (Instance)"))
				partMaterial [0] = materials [i];
			else if (materials [i].name.Equals ("body_2 (Instance)"))
				partMaterial [1] = materials [i];
			else if (materials [i].name.Equals ("body_3 (Instance)"))
				partMaterial [2] = materials [i];
			else if (materials [i].name.Equals ("wingTop (Instance)"))
				partMaterial [3] = materials [i];
			else if (materials [i].name.Equals ("enginebody (Instance)"))
				partMaterial [4] = materials [i];
			else if (materials [i].name.Equals ("backwing_1 (Instance)"))
				partMaterial [5] = materials [i];
			else if (materials [i].name.Equals ("backwing_2 (Instance)"))
				partMaterial [6] = materials [i];
			else if (materials [i].name.Equals ("body_4 (Instance)"))
				partMaterial [7] = materials [i];
			else if (materials [i].name.Equals ("logo (Instance)"))
				modelLogo = materials [i];		
			
		}	
		int flagCompanyIdx;
		
		if (gl.UserAirport [0, gl.SelectedCityforAirport].used_slot > 0) {
			flagCompanyIdx = 0;
		}
		
		else {
			flagCompanyIdx = 1;
		}
		
		// When row 0 of UserAirport has no used slot here the draw starts at 1. With
		// TotalPlayerNum 5, companyIdx is then 1 to 4, since the upper bound is excluded.
		int companyIdx = Random.Range (flagCompanyIdx, gl.TotalPlayerNum);
		
		for (int i=0; i<8; i++) {
			if (partMaterial [i] != null)			{
				// All three channels must be at least 0 for the colour to apply. A value of (0, 0,
				// 255) becomes pure blue.
				if (gl.CompanyPlaneColor [companyIdx, i, 0] >= 0 && gl.CompanyPlaneColor [companyIdx, i, 1] >= 0 && gl.CompanyPlaneColor [companyIdx, i, 2] >= 0)
					partMaterial [i].color = new Color (gl.CompanyPlaneColor [companyIdx, i, 0] / 255f, gl.CompanyPlaneColor [companyIdx, i, 1] / 255f, gl.CompanyPlaneColor [companyIdx, i, 2] / 255f);
			}
		}
		
		
		// Index 0 and other companies are handled identically. Below 0 gives the no_logo texture
		// at alpha 0, and 0 or above gives logo_N at alpha 1 with RGB kept.
		if (modelLogo != null) {
			if (companyIdx == 0) {
				if (gl.CompanyLogoIndex [0] < 0) {
					modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite> ("Sprite/Logo/no_logo").texture);
					Color currentColor= new Color(1,1,1);
					currentColor.a=0;
					modelLogo.color=currentColor;
				} else if (gl.CompanyLogoIndex [0] >= 0) {
					modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite> ("Sprite/Logo/logo_" + gl.CompanyLogoIndex [0]).texture);			
					Color currentColor= modelLogo.color;
					currentColor.a=1;
					modelLogo.color=currentColor;
				}
			}
			else if (gl.CompanyLogoIndex[companyIdx] < 0) {
				modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite> ("Sprite/Logo/no_logo").texture);
				Color currentColor= new Color(1,1,1);
				currentColor.a=0;
				modelLogo.color=currentColor;
			}
			else if (gl.CompanyLogoIndex[companyIdx] >= 0) {
				modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite> ("Sprite/Logo/logo_" + gl.CompanyLogoIndex[companyIdx]).texture);			
				Color currentColor= modelLogo.color;
				currentColor.a=1;
				modelLogo.color=currentColor;
			}
		}
		
		// Chosen height 10 against a reference of 14 gives 8.5 - 4 / 1.765 ≈ 6.23.
		baseHeight = 8.5f - (gl.PlaneInfo [28].height - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [tmpModel]].height) / 1.765f;	
		
		// A model much smaller than the reference would fall below this, so 2.5 is the lowest
		// height used.
		if (baseHeight <= 2.5f)
			baseHeight = 2.5f;
		
		// offsetPosZ divides the length gap by 3: reference length 60 and chosen 45 give 5.
		offsetPosX = (gl.PlaneInfo [28].wing_span - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [tmpModel]].wing_span) / 31.48f;
		offsetPosZ = (gl.PlaneInfo [28].length - gl.PlaneInfo [gl.CurrentRunningPlaneModelIdx [tmpModel]].length) / 3.0f;
	}

	void setParkingPosition()
	{		
		
		// Each level sets position, then yaw, then a local-space shift by the offsets. Other
		// levels return and leave the transform unchanged.
		if (gl.AirportInfo[gl.SelectedCityforAirport].level == 5) {
			transform.localPosition = new Vector3(781f ,baseHeight,-140f);
			transform.localEulerAngles = new Vector3(0,262,0);
			// X is negated at levels 5 and 7 but not at level 6.
			transform.Translate(-offsetPosX,0.0f,offsetPosZ ,Space.Self);	
		}
		
		else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 6) {
			transform.localPosition = new Vector3(864,baseHeight,-222f);
			transform.localEulerAngles = new Vector3(0,165,0);
			transform.Translate(offsetPosX,0.0f,offsetPosZ ,Space.Self);	
		}
		
		else if (gl.AirportInfo[gl.SelectedCityforAirport].level == 7) {
			transform.localPosition = new Vector3(849.5f ,baseHeight,-360f);
			transform.localEulerAngles = new Vector3(0,315,0);
			transform.Translate(-offsetPosX,0.0f,offsetPosZ ,Space.Self);	
		}

		else
			return;	
		
	}
}
