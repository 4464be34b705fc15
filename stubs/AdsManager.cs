// Stand-in for the game's ad service: no ad network is reached; an interstitial shown is said on
// the console.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterestial()
    {
        Debug.Log("Ad: an interstitial is shown");
    }
}
