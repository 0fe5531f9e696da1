/*
 * Holds one row's company, owned-slot and used-slot texts, which CompanyList fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanyListUnit : MonoBehaviour
{
    public Text textCompany;
    public Text textOwnedSlot;
    public Text textUsedSlot;
}
