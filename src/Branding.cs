/*
 * setBranding only logs its argument as obsolete, and setBadge has an empty body, so neither one
 * changes the scene.
 */
using UnityEngine;

public class Branding : MonoBehaviour
{
    public GameObject menuNorronorBadge;
    public void setBranding(string aBranding)
    {
        Debug.Log("OBSOLETE: setbranding called: " + aBranding);
    }
    public void setBadge(bool aBool)
    {
    }
}
