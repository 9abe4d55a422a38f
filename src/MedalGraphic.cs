/*
 * Shows one medal by putting its texture on this object and on the shadow object, and its name and
 * the winner's account name into the two text meshes. It needs topPlayer and its account to be
 * set.
 */
using UnityEngine;

public class MedalGraphic : MonoBehaviour 
{
    public Medal medal;
    public GameObject medalShadow;
    public TextMesh medalName;
    public TextMesh playerName;

    public void InitializeMedal(Medal medal_)
    {
        medal = medal_;
        GetComponent<Renderer>().material.mainTexture = medal.medalTexture;
        medalShadow.GetComponent<Renderer>().material.mainTexture = medal.medalTexture;
        medalName.text = medal.medalName;
        playerName.text = medal.topPlayer.account.name;
    }
}
