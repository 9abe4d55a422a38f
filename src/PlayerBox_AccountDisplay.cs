/*
 * Shows one account slot, made of name text and a symbol icon, and fades both toward
 * targetOpacity. SetVisibility snaps current and target together, so no fade follows. When a
 * caller changes only targetOpacity, Update fades there at fadeSpeed per second, with fadeCurve
 * shaping the alpha.
 */
using UnityEngine;

public class PlayerBox_AccountDisplay : MonoBehaviour {

    public TextMesh accountName;
    public GameObject symbolIcon;
    public Texture2D[] symbolTextures;

    public float targetOpacity;
    public float currentOpacity;
    public AnimationCurve fadeCurve;
    public float fadeSpeed = 4f;

    public void SetVisibility(bool visible)
    {
        if (visible)
        {
            symbolIcon.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
            accountName.color = new Color(1f, 1f, 1f, 1f);
            targetOpacity = 1f;
            currentOpacity = 1f;
        }else
        {
            symbolIcon.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
            accountName.color = new Color(1f, 1f, 1f, 0f);
            targetOpacity = 0f;
            currentOpacity = 0f;
        }
    }

    public void SetAccount(Account account)
    {
        if (account != null)
        {
            accountName.text = account.name;
            symbolIcon.SetActive(true);
            // account.symbol indexes symbolTextures directly, so it must lie within the array. A
            // null account leaves the previous name and icon shown.
            symbolIcon.GetComponent<Renderer>().material.mainTexture = symbolTextures[account.symbol];
        }
    }

    public void SetAsNewAccount()
    {
        symbolIcon.SetActive(false);
        // The localized new-account label, with a trailing line break.
        accountName.text = (string)LocalizationManager.gameTextHashTable["PS_newAccount"] + "\n";
    }

    public void SetAsBlank()
    {
        symbolIcon.SetActive(false);
        accountName.text = string.Empty;
    }

    void Update()
    {
        // Once currentOpacity reaches its target, colors stop being rewritten. At fadeSpeed 4, a
        // full fade takes 0.25 s.
        if (currentOpacity != targetOpacity)
        {
            currentOpacity = Mathf.MoveTowards(currentOpacity, targetOpacity, Time.deltaTime * fadeSpeed);
            symbolIcon.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, fadeCurve.Evaluate(currentOpacity));
            accountName.color = new Color(1f, 1f, 1f, fadeCurve.Evaluate(currentOpacity));
        }
    }

}
