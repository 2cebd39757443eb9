/*
 * Holds two one-shot raid cut-ins. FirstSelectAnimManager shows a nickname and an avatar, either
 * whole or cropped around the animation center, then runs its animation. It reports the end
 * through the given callback while _is_playing tracks the run. LastAttackAnimManager shows the
 * attacker's avatar and the damage number. After its animation it hides the avatar and plays a
 * white board, then calls the flash callback and spawns damage effects. Finally it plays the
 * damage number animation and calls its end callback.
 */
using UnityEngine;
using System.Collections;

//最初に選択されたスラ子
public class FirstSelectAnimManager : MonoBehaviour
{
    DefaultCallback _end_del;

    public LHSimpleSprite sprite;
    public AnimSceneLogic anim_logic;
    public SpriteText nick_name;

    public float main_scale;
    public float cutin_under_height;
    public Vector3 sprite_default_pos;

    public bool _is_playing { get; private set; }
    public void animStart(string nickName, Texture2D tex, DefaultCallback del)
    {
        _end_del = del;
        _is_playing = true;

        sprite.SetTexture(tex, (float)tex.width * main_scale, (float)tex.height * main_scale);
        sprite.transform.localPosition = sprite_default_pos;
        nick_name.Text = nickName;

        anim_logic.setCallback(cb_endLogic);
        anim_logic.startAnimations();
    }

    // RevivalCutIn 用のアニメ再生
    public void animStart(string nickName, Texture2D tex, NwSDataAnimation animation, DefaultCallback del)
    {
        _end_del = del;
        _is_playing = true;

        // アニメーション用の切り取りサイズにもとづいて テクスチャのUV 値を変化させる
        sprite.SetTexture(tex, (float)tex.width * main_scale, (((float)tex.height * 0.5f) + cutin_under_height) * main_scale);
        // Draws part of the texture: half its height plus cutin_under_height. For example, height
        // 512 and cutin_under_height 64 give a drawn height of 320 × main_scale and a UV rect
        // starting at v 0.375 with height 0.625, reaching v 1.0.
        sprite.SetUVs(new Rect(0, (((float)tex.height * 0.5f) - cutin_under_height) / (float)tex.height, 1.0f, ((float)tex.height * 0.5f + cutin_under_height) / (float)tex.height));
        // アニメーション用の切り取りサイズにもとづいて テクスチャの左右位置を変化させる
        float posX = (float)tex.width * 0.5f - animation.center_x;
        // The horizontal offset centers the avatar on the animation's center_x; for example, width
        // 512 and center_x 200 move it 56 × main_scale to the right of sprite_default_pos.
        sprite.transform.localPosition = sprite_default_pos + new Vector3(posX, 0, 0) * main_scale;

        nick_name.Text = nickName;

        anim_logic.setCallback(cb_endLogic);
        anim_logic.startAnimations();
    }
    void cb_endLogic()
    {
        _end_del();
        // The flag is cleared after the callback returns, so code inside the callback still sees
        // _is_playing as true.
        _is_playing = false;
    }

    //アニメーション終了時に呼ばれる
    public void animDestroy()
    {
        Destroy(gameObject);
    }
}

public class LastAttackAnimManager : MonoBehaviour
{
    DefaultCallback _end_del;
    DefaultCallback _flash_del;

    public LHSimpleSprite sprite;
    public AnimSceneLogic anim_logic;
    public Animation end_anim;
    public float wait_dmg_time;
    public LHNumber damega;
    public LHSimpleSprite bg;
    public float main_scale;
    public GameObject damage_effect;
    private int _damage_num;

    void Awake()
    {
        // The backdrop reuses the raid background texture.
        bg.SetTexture(BackGroundManager.instance.getTexture(BackGroundManager.BgType.RAID), 0f, 0f);
    }

    public void animStart(long avatar_id, int avatar_img_ver, NwSDataAnimation animation, int damage, DefaultCallback del)
    {
        _end_del = del;
        _damage_num = damage;
        // The damage value is set on the number display before the texture load and the animation
        // start.
        damega.setNumber(_damage_num);


        AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_AVATAR_L, avatar_id, avatar_img_ver
            , this.gameObject, (Texture2D tex) =>
                {
                    sprite.SetTexture(tex, (float)tex.width * main_scale, (float)tex.height * main_scale);
                });
        anim_logic.setCallback(cb_endLogic);
        anim_logic.startAnimations();

        SoundManager.instance.playSe(SoundManager.SeType.RAID_ATTACK2);
    }

    public void setFlash(DefaultCallback del)
    {
        _flash_del = del;
    }

    void cb_endLogic()
    {
        // When the main animation ends, the backdrop and avatar are hidden before the closing
        // sequence begins.
        bg.renderer.enabled = false;
        sprite.gameObject.SetActive(false);
        StartCoroutine(waitEndAnim());
    }

    IEnumerator waitEndAnim()
    {
        end_anim.Play("white_board_in");

        while (end_anim.isPlaying)
        {
            yield return 0;
        }

        yield return StartCoroutine(_waitAttackStart());

        // _flash_del is invoked without a null check, so setFlash must be called before the
        // sequence reaches this point.
        _flash_del();

        for (int i = 0; i < 10; i++)
        {
            // Ten copies of the damage effect are spawned and moved onto the FrontUI layer.
            GameObject effect_obj = Instantiate(damage_effect) as GameObject;
            GlobalHelper.SetLayerRecursively(effect_obj, "FrontUI");
        }
        damega.gameObject.GetComponent<Animation>().Play("LastAttackDamageNumAnim");

        while (damega.gameObject.GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }

        // The end callback runs only after the damage number animation stops playing; removing the
        // object is left to lastAttackAnimDestoroy.
        _end_del();
    }

    IEnumerator _waitAttackStart()
    {
        yield return new WaitForSeconds(0.5f);
    }

    public void lastAttackAnimDestoroy()
    {
        Destroy(gameObject);
    }
}
