/*
 * Loads card sprites by short code and fills a table of them when the component starts. Start puts
 * 38 entries into cardSpryte, each loaded through GetSprite: nine ranks from 6 to ace in each of
 * four suits, plus two card backs. CCardsObject calls GetSprite directly with the same codes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCards : MonoBehaviour
{
    Dictionary<string, Sprite> cardSpryte = new Dictionary<string, Sprite>();
    
    void Start()
    {
        // Keys are the rank followed by the suit letter, as in "10c" or "qh". A 10 gives a
        // three-character code, and every other card gives a two-character one.
        cardSpryte["6c"] = GetSprite("6c");
        cardSpryte["7c"] = GetSprite("7c");
        cardSpryte["8c"] = GetSprite("8c");
        cardSpryte["9c"] = GetSprite("9c");
        cardSpryte["10c"] = GetSprite("10c");
        cardSpryte["jc"] = GetSprite("jc");
        cardSpryte["qc"] = GetSprite("qc");
        cardSpryte["kc"] = GetSprite("kc");
        cardSpryte["ac"] = GetSprite("ac");

        cardSpryte["6d"] = GetSprite("6d");
        cardSpryte["7d"] = GetSprite("7d");
        cardSpryte["8d"] = GetSprite("8d");
        cardSpryte["9d"] = GetSprite("9d");
        cardSpryte["10d"] = GetSprite("10d");
        cardSpryte["jd"] = GetSprite("jd");
        cardSpryte["qd"] = GetSprite("qd");
        cardSpryte["kd"] = GetSprite("kd");
        cardSpryte["ad"] = GetSprite("ad");

        cardSpryte["6h"] = GetSprite("6h");
        cardSpryte["7h"] = GetSprite("7h");
        cardSpryte["8h"] = GetSprite("8h");
        cardSpryte["9h"] = GetSprite("9h");
        cardSpryte["10h"] = GetSprite("10h");
        cardSpryte["jh"] = GetSprite("jh");
        cardSpryte["qh"] = GetSprite("qh");
        cardSpryte["kh"] = GetSprite("kh");
        cardSpryte["ah"] = GetSprite("ah");

        cardSpryte["6s"] = GetSprite("6s");
        cardSpryte["7s"] = GetSprite("7s");
        cardSpryte["8s"] = GetSprite("8s");
        cardSpryte["9s"] = GetSprite("9s");
        cardSpryte["10s"] = GetSprite("10s");
        cardSpryte["js"] = GetSprite("js");
        cardSpryte["qs"] = GetSprite("qs");
        cardSpryte["ks"] = GetSprite("ks");
        cardSpryte["as"] = GetSprite("as");

        // The two back designs, keyed by name instead of rank and suit.
        cardSpryte["shirt_blue"] = GetSprite("shirt_blue");
        cardSpryte["shirt_red"] = GetSprite("shirt_red");
    }

    /// <summary>
    /// Loads the texture from Resources/Cards/Sprites on every call and makes a new Sprite. It does
    /// not look in cardSpryte. If the texture is missing, texture is null and texture.width throws.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        var texture = Resources.Load<Texture2D>("Cards/Sprites/" + name);
        // The rect covers the whole texture and the pivot (0.5, 0.5) is its centre, so a 128 by
        // 192 texture gives a 128 by 192 sprite pivoting on its middle.
        Sprite returnSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        returnSprite.name = name;
        return returnSprite;
    }
}
