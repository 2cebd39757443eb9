/*
 * Plays the versus cut-in before a raid battle. Once the game is ready, play attaches this object
 * under the scene's Raid object and reads both fighters from its RaidManager. It then loads their
 * large avatars and nicknames and starts the animation. When the animation finishes, cb_endLogic
 * runs a transition effect. Inside that effect's callback it destroys this object, loads the
 * RaidBattle scene additively and releases the effect.
 */
using UnityEngine;
using System.Collections;

public class PvPVSManager : MonoBehaviour
{
    RaidManager _parent;

    public LHSimpleSprite player_sprite;
    public LHSimpleSprite enemy_sprite;
    public LHText player_name;
    public LHText enemy_name;
    public AnimSceneLogic anim;

    public float main_scale;

    public IEnumerator Start()
    {
        while (!GameController.is_ready)
        {
            yield return 0;
        }
        play();
    }

    /**
     * 初期化
     */
    public void play()
    {
        // Relies on an object named Raid that carries a RaidManager; the player and other fields
        // read below come from it.
        GameObject obj = GameObject.Find("Raid");

        //レイドマネージャーを受取り
        _parent = obj.GetComponent<RaidManager>();
        //親子関係
        transform.parent = _parent.transform;

        _setTexture();
        _setName();

        // バトルシータン用
        anim.setCallback(cb_endLogic);
        anim.startAnimations();

        SoundManager.instance.playJingle(SoundManager.SeType.FLASH_CUTIN);

    }

    /**
     * テクスチャセット
     */
    void _setTexture()
    {
        // Both loads use the same placement rule. x is offset by half the texture width minus the
        // animation's center_x, y keeps the sprite's current local y, and the whole vector is
        // multiplied by main_scale.
        AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_AVATAR_L, _parent.player.job_avatar_id
                                                            , _parent.player.job_avatar_image_version
                                                            , this.gameObject, (Texture2D tex) => {
                                                                NwSDataAnimation animation = _parent.player.animation;
                                                                if (animation != null)
                                                                {
                                                                    player_sprite.transform.localPosition = new Vector3((float)tex.width * 0.5f - animation.center_x, player_sprite.transform.localPosition.y) * main_scale;
                                                                }
                                                                // The size is the raw texture size times main_scale;
                                                                // without animation data the position is left
                                                                // unchanged.
                                                                player_sprite.SetTexture(tex, (float)tex.width * main_scale, (float)tex.height * main_scale);
                                                            });
        AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_AVATAR_L, _parent.other.job_avatar_id
                                                            , _parent.other.job_avatar_image_version
                                                            , this.gameObject, (Texture2D tex) => {
                                                                NwSDataAnimation animation = _parent.other.animation;
                                                                if (animation != null)
                                                                {
                                                                   
                                                                    enemy_sprite.transform.localPosition = new Vector3((float)tex.width * 0.5f - animation.center_x, enemy_sprite.transform.localPosition.y) * main_scale;
                                                                }
                                                                enemy_sprite.SetTexture(tex, (float)tex.width * main_scale, (float)tex.height * main_scale);
                                                            });
    }

    /**
     * 名前セット
     */
    void _setName()
    {
        player_name.setTextValue(_parent.player.nickname);
        enemy_name.setTextValue(_parent.other.nickname);
    }

    // --- コールバック 他 -------------------------------------------------------------
    /**
     * アニメーション終了時に呼ばれる
     */
    protected void cb_endLogic()
    {
        // Destruction and scene loading happen only inside the transition effect's callback. The
        // 0.8 value is passed to create and 1f to absoluteRelease.
        LoadEffectManager.instance.create(LoadEffectManager.EffectType.RAID_UI_TRANSITION, () =>
            {
                Destroy(gameObject);
                SceneManager.instance.loadAdditive("RaidBattle");
                LoadEffectManager.instance.absoluteRelease(null, 1f);
            }
        , 0.8f);
    }
}
