/*
 * Holds the overlay's stat fields, which PlaneDetail fills, and the handlers of its renovation and
 * upgrade buttons. Both handlers set shared gl flags, open the matching buy screen, and destroy
 * this overlay's root and the detail view stored through SetView.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneDetailOverlay : NetworkObject 
{
    /// <summary>
    /// Detail view root, set by PlaneDetail.Start through SetView.
    /// </summary>
    private GameObject plane_detail_vc;

    public GameObject groupPassenger;
    public Image imageEconomy;
    public Image imagePayload;
    public Text[] textClass = new Text[3];
    public Text textValue;
    public Text textLifespan;
    public Image imageSatisfaction;
    public Text textSatisfaction;
    public Text textMonthlyCost;
    public Text textRenovationValue;
    public Button buttonRenovation;
    public Text textUpgrade;
    public Text textRange;
    public Text textSpeed;
    public Text textFuelEfficiency;
    public Text textMaxPayload;
    public Button buttonUpgrade;
    public Text textLength;
    public Text textHeight;
    public Text textWingSpan;
    public Text textLengthValue;
    public Text textHeightValue;
    public Text textWingSpanValue;

    /// <summary>
    /// Copies the selected plane's seat counts, pitches and packed seat codes into the BuyPlane
    /// globals so the seat screen starts from the current layout.
    /// </summary>
    public void Renovation()
    {
        gl.IsRenovation = true;
        gl.BuyPlaneIdx = gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].model;
        for(int i = 0; i < 3; i++)
        {
            gl.BuyPlaneSeatNum[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_num[i];
            gl.BuyPlanePitch[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_pitch[i];
            gl.BuyPlaneSeat[i] = gl.Plane[gl.CompanyIndex][gl.SelectedPlaneIndex].seat_classify[i];
        }

        // Each packed code keeps the seat type in its low three bits and options 0 to 2 in the 8,
        // 16 and 32 bits; option 3 is set for any code of 64 or more. E.g. 45 gives type 5,
        // options 0 and 2 true, 1 and 3 false.
        for(int i = 0; i < 3; i++)
        {
            gl.BuyPlaneSeatType[i] =
                    gl.BuyPlaneSeat[i] % 8;

            gl.BuyPlaneSeatOption[i,3] =
                    gl.BuyPlaneSeat[i] / 64 == 0 ? false : true;
            gl.BuyPlaneSeatOption[i,2] =
                    gl.BuyPlaneSeat[i] % 64 / 32 == 0 ? false : true;
            gl.BuyPlaneSeatOption[i,1] =
                    gl.BuyPlaneSeat[i] % 64 % 32 / 16 == 0 ? false : true;
            gl.BuyPlaneSeatOption[i,0] =
                    gl.BuyPlaneSeat[i] % 64 % 32 % 16 / 8 == 0 ? false : true;
        }

        gl.IsSelectSeatFromPlaneDetail = true;
        
        GameObject seatConfigurationVC = Resources.Load<GameObject>("SubView/BuyPlane/SeatConfigurationVC");
        Instantiate(seatConfigurationVC);

        Destroy(this.gameObject.transform.parent.gameObject);
        Destroy(plane_detail_vc);
    }

    /// <summary>
    /// Opens the upgrade screen with IsBuying off and IsRenovation on.
    /// </summary>
    public void Upgrade()
    {
        gl.IsBuying = false;
        gl.IsRenovation = true;

        GameObject upgradePlaneVC = Resources.Load<GameObject>("SubView/BuyPlane/UpgradePlaneVC");
        Instantiate(upgradePlaneVC);
        
        Destroy(this.gameObject.transform.parent.gameObject);
        Destroy(plane_detail_vc);
    }

    public void SetView(GameObject obj)
    {
        plane_detail_vc = obj;
    }
}
