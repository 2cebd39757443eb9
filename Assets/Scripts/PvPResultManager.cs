/*
 * Plays the PvP result screen from the finished-battle data held by the network manager. Start
 * waits for readiness, then _setData shows win or lose, loads the player's avatar, and hides the
 * number labels and the fix button. After the loading effect ends, it runs the count-up of both
 * experience values, reveals the win and loss totals, and finally plays the level-up and rank-up
 * sequence. The fix button is enabled only at the end of that sequence. pushFix then goes either
 * to the server's return URL in the web view or to the PvP list.
 */
using UnityEngine;
using System.Collections;

public class PvPResultManager : MonoBehaviour
{

    public LHSimpleSprite sprite;

    public LHButton btn_fix;

    public GameObject win;
    public GameObject lose;
    public LHText exp_value;
    public LHText pvp_exp_value;
    public LHText win_value;
    public LHText lose_value;
    public Color lose_color;
    public AnimSceneLogic level_up_anim;
    public AnimSceneLogic rank_up_anim;
    public GameObject touch_screen;

    /// <summary>
    /// Scale applied both to the avatar's size and to its offset from the animation center.
    /// </summary>
    public float main_scale;

    public LHSimpleSprite old_rank;
    public LHSimpleSprite new_rank;

    NwPvPAction _pvp_action;
    NwPvPFinish _pvp_finish;

    /// <summary>
    /// True when the server reports a win; it drives the win/lose objects, the background tint and
    /// the avatar tint.
    /// </summary>
    bool _is_status = true;

    // Use this for initialization
    IEnumerator Start()
    {
        // 一段構えの準備ができるまで待機
        while (!GameController.is_ready)
        {
            yield return 0;
        }

        BackGroundManager.instance.change(BackGroundManager.BgType.LOBBY, default(Color), false);
        _pvp_finish = NetworkManager.instance.getNwPvPFinish();
        _init();
    }

    void pushFix()
    {
        // When the fight came from a web view, the server's return_url is opened; otherwise the
        // PvP list scene is loaded.
        if(NwEnemyConfig.from_webview){
            WebViewManager.instance.cur_url = _pvp_finish.getData().return_url;
            SceneManager.instance.startTopConnect("WebView");
        }else{
            SceneManager.instance.startTopConnect("PvPList");
        }
    }

    void _init()
    {
        StartCoroutine(_setData());
    }

    IEnumerator _setData()
    {
        bool load_effect_end = false;
        // The result must be set before setStatus runs and before the avatar texture arrives,
        // because setTexture reads it to tint a loss.
        _is_status = (_pvp_finish.getData().status == NwEnemyConfig.BattleResult.WIN);
        setStatus();
        AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_AVATAR_L, _pvp_finish.getData().user.avatar_id, _pvp_finish.getData().user.image_ver
                                                            , this.gameObject, new CallbackLoadAssetBundle(setTexture));
        exp_value.gameObject.SetActive(false);
        pvp_exp_value.gameObject.SetActive(false);
        win_value.gameObject.SetActive(false);
        lose_value.gameObject.SetActive(false);
        // Everything revealed later starts hidden, so the staged sequence below controls when each
        // part appears.
        touch_screen.SetActive(false);
        btn_fix.setActive(false);


        // The callback sets a local flag that the following loop polls each frame, so the
        // count-ups start only once the loading effect has finished.
        LoadEffectManager.instance.release(
            () =>
            {
                load_effect_end = true;
            });

        //ロードエフェクトが終了するまで待機
        while (!load_effect_end) yield return 0;

        //経験値のテキスト演出
        yield return StartCoroutine(_effectNumText(exp_value, 0.3f, (int)_pvp_finish.getData().user.got_exp));
        // Each step is yielded, so the PvP experience count starts after the normal one finishes,
        // and the win/loss totals follow after a further half second.
        yield return StartCoroutine(_effectNumText(pvp_exp_value, 0.3f, (int)_pvp_finish.getData().user.got_pvp_exp));
        yield return StartCoroutine(_effectWLText2(0.5f));

        //レベルアップ・ランクアップ演出
        yield return StartCoroutine(_levelUpRankUp());
    }

    void setTexture(Texture2D tex)
    {
        NwSDataAnimation animation = _pvp_finish.getData().user.animation;
        if (animation != null)
        {
            // Shifts the sprite so the animation's center point lines up with the origin. For
            // example, a 512-wide texture with center_x 200 gives x = (256 − 200) × main_scale =
            // 56 × main_scale; y is center_y minus half the height, scaled the same way.
            sprite.transform.localPosition = new Vector3((float)tex.width * 0.5f - animation.center_x, animation.center_y - (float)tex.height * 0.5f) * main_scale;
        }

        sprite.SetTexture(tex, (float)tex.width * main_scale, (float)tex.height * main_scale);

        if (!_is_status)
        {
            // A loss tints the avatar with lose_color, the same color setStatus applies to the
            // background.
            sprite.SetColor(lose_color);
        }
    }

    void setStatus()
    {
        win.SetActive(_is_status);
        lose.SetActive(!_is_status);

        if (!_is_status)
        {
            BackGroundManager.instance.changeColor(0f, lose_color, false);
        }
    }

    IEnumerator _effectNumText(LHText text, float effectTime, int target)
    {
        text.gameObject.SetActive(true);

        // A negative target only shows the label with the text it already had, skipping the
        // count-up and the sound.
        if (target < 0)
        {
            yield break;
        }

        //表示用変数
        int num_cur = 0;
        text.setTextValue(num_cur.ToString());

        SoundManager.instance.playSe(SoundManager.SeType.SCORE);

        // 経過時間
        float time = 0f;

        while (time < effectTime)
        {
            // 経過時間に合わせて表示数字を変更
            num_cur = (int)((time / effectTime) * target);
            text.setTextValue(num_cur.ToString());
            yield return 0;
            time += Time.deltaTime;
        }
        // This final assignment ensures the exact target is shown once the loop exits.
        text.setTextValue(target.ToString());
    }

    /// <summary>
    /// Waits, then reveals one label with the given score; _effectWLText2 does the same for both
    /// the win and loss labels at once.
    /// </summary>
    IEnumerator _effectWLText(LHText text, float waitTime, int score)
    {
        yield return new WaitForSeconds(waitTime);
        text.gameObject.SetActive(true);
        text.setTextValue(score.ToString());
    }

    IEnumerator _effectWLText2(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        win_value.gameObject.SetActive(true);
        lose_value.gameObject.SetActive(true);
        win_value.setTextValue(_pvp_finish.getData().user.win_count.ToString());
        lose_value.setTextValue(_pvp_finish.getData().user.lose_count.ToString());
    }

    void setRank(string rank, bool isOld)
    {
        if (isOld)
        {
            old_rank.SetTexture(RankTextureManager.GetTexture(rank), 0f, 0f);
        }
        else
        {
            new_rank.SetTexture(RankTextureManager.GetTexture(rank), 0f, 0f);
        }
    }

    public void finishRankUp()
    {
        Destroy(rank_up_anim.gameObject);
        Destroy(touch_screen);
    }

    IEnumerator rankUp()
    {
        bool isRankUpAnimPlaying = true;
        rank_up_anim.setCallback(() =>
        {
            isRankUpAnimPlaying = false;
        });
        rank_up_anim.startAnimations();
        SoundManager.instance.playJingle(SoundManager.SeType.JGL_RANK_UP);
        // The old and new rank images are set right after the animation starts, using the rank
        // strings from the event data.
        setRank(_pvp_finish.getData().events.rank_up_before.rank,true);
        setRank(_pvp_finish.getData().events.rank_up_after.rank, false);
        while (isRankUpAnimPlaying) yield return 0;

        // These run only after the animation's completion callback clears the flag; finishRankUp
        // later destroys the animation and this touch layer.
        touch_screen.SetActive(true);
        btn_fix.setActive(true);
    }

    IEnumerator _levelUpRankUp()
    {
        NwSDataRaidEvent raid_event = _pvp_finish.getData().events;
        bool is_level_up = false;
        
        // No event data means neither animation plays, and the fix button appears after half a
        // second.
        if (raid_event == null)
        {
            yield return new WaitForSeconds(0.5f);
            btn_fix.setActive(true);
            yield break;
        }
        if (raid_event.level_up_before != null && raid_event.level_up_after != null)
        {
            // A level-up counts only when the new level is strictly higher; the new level is then
            // reported to KPIManager before the animation plays.
            if (raid_event.level_up_after.level > raid_event.level_up_before.level)
            {
                is_level_up = true;
                KPIManager.setUserLevel(raid_event.level_up_after.level);
                //レベルアップアニメーション
                yield return new WaitForSeconds(0.5f);
                bool isLevelUpAnimPlaying = true;
                level_up_anim.setCallback(() =>
                {
                    isLevelUpAnimPlaying = false;
                });
                level_up_anim.startAnimations();
                SoundManager.instance.playJingle(SoundManager.SeType.JGLLEVELUP);
                while (isLevelUpAnimPlaying) yield return 0;
            }
        }

        if (raid_event.rank_up_before != null && raid_event.rank_up_after != null)
        {
            if (raid_event.rank_up_before.rank != raid_event.rank_up_after.rank)
            {
                // The half-second pause is skipped after a level-up, because that path already
                // waited before its own animation.
                if (!is_level_up)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                // rankUp is started but not yielded, so this coroutine ends here and rankUp
                // enables the fix button itself when its animation completes.
                StartCoroutine(rankUp());
            }
            else
            {
                // Equal ranks, or missing rank data below, end with the same delayed fix button as
                // when there are no events.
                yield return new WaitForSeconds(0.5f);
                btn_fix.setActive(true);
                yield break;
            }
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            btn_fix.setActive(true);
            yield break;
        }
    }
}
