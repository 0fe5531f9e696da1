/*
 * Shows a rotatable 3D airplane model in the UI, painted with the selected company's colours and
 * logo. Start spawns the model under the spawn point, scales it, puts it on the UIwith3D layer,
 * passes it to PlaneRotate and then calls UpdateView. UpdateView finds the part and logo materials
 * by name, tints them from gl.CompanyPlaneColor and sets the logo texture.
 */
using UnityEngine;

public class OtherCompanyAirplanePainting : BaseObject
{
	public RectTransform model_spawn_point;
	private GameObject modeling = null;
	private Transform modeling_transform = null;

	private Material[] partMaterial;
	private Material modelLogo = null;

	
	private void Start ()
	{
		// 모델링 키기
		modeling = (GameObject)Instantiate (Resources.Load<GameObject>("Airplane/Modelling/B707-120"));
       modeling_transform = modeling.transform;

		modeling_transform.SetParent(model_spawn_point);
		modeling_transform.localPosition = Vector3.zero;
		modeling_transform.localScale = new Vector3(8,8,8);
		modeling.layer = LayerMask.NameToLayer("UIwith3D");

		PlaneRotate pr = GetComponent<PlaneRotate> ();
		pr.setModelling (modeling_transform);

		UpdateView();
	}
	
	void UpdateView() {
		partMaterial = new Material[8];
		for (int i = 0; i < 8; i++) {
			partMaterial [i] = null;
			}

		// Reading .materials gives per-renderer instances, whose names end in " (Instance)", so
		// the names below are matched with that suffix. A material that is not matched leaves its
		// slot null and is skipped when colouring.
		Material[] materials = modeling.GetComponent<Renderer>().materials;
		for(int i = 0; i < materials.Length; i++){
			if (materials[i].name.Equals("body_1 (Instance)")) {
				partMaterial[0] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("body_2 (Instance)")) {
				partMaterial[1] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("body_3 (Instance)")) {
				partMaterial[2] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("wingTop (Instance)")) {
				partMaterial[3] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("enginebody (Instance)")) {
				partMaterial[4] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("backwing_1 (Instance)")) {
				partMaterial[5] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("backwing_2 (Instance)")) {
				partMaterial[6] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("body_4 (Instance)")) {
				partMaterial[7] = materials[i];
				continue;
			}
			else if (materials[i].name.Equals("logo (Instance)")) {
				modelLogo = materials[i];
				continue;
			}
		}

		for (int i = 0; i < 8; i++) {
			if(partMaterial[i]!=null){
				// Colour table entries are 0–255 per channel for [company, part, rgb]. Example:
				// 255, 128, 0 becomes (1, 0.502, 0).
				partMaterial [i].color = new Color ((float)gl.CompanyPlaneColor [gl.CompanyIndex, i, 0] / 255.0f, (float)gl.CompanyPlaneColor [gl.CompanyIndex, i, 1] / 255.0f, (float)gl.CompanyPlaneColor [gl.CompanyIndex, i, 2] / 255.0f);
			}
		}

		// A negative logo index uses the no_logo texture and hides it with alpha 0. Any other
		// index loads logo_N at full alpha.
		if (gl.CompanyLogoIndex [gl.CompanyIndex] < 0) {
			modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite> ("Sprite/Logo/no_logo").texture);
			Color tempcolor = modelLogo.color;
			tempcolor.a = 0;
			modelLogo.color = tempcolor;
		} else if (gl.CompanyLogoIndex [gl.CompanyIndex] >= 0) {
			modelLogo.SetTexture ("_MainTex", Resources.Load<Sprite> ("Sprite/Logo/logo_" + gl.CompanyLogoIndex [gl.CompanyIndex]).texture);
			Color tempcolor = modelLogo.color;
			tempcolor.a = 1;
			modelLogo.color = tempcolor;
		}
	}
	

}
