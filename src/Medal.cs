/*
 * Plain data for one awarded medal: its type, display name, texture and the PlayerData it went to.
 * topPlayer stays null unless it is passed in.
 */
using UnityEngine;

public class Medal
{
    public MedalManager.MedalType medalType;
    public string medalName;
    public Texture2D medalTexture;
    public PlayerData topPlayer;

    public Medal(MedalManager.MedalType medalType_, string medalName_, Texture2D medalTexture_, PlayerData topPlayer_ = null)
    {
        medalType = medalType_;
        medalName = medalName_;
        medalTexture = medalTexture_;
        topPlayer = topPlayer_;
    }
}
