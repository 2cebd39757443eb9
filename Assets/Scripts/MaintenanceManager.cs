/*
 * Maintenance screen. Once GameController is ready, it plays the default music, hides the footer,
 * sets the background, releases the loading effect and opens the maintenance URL in a web view.
 * The web view is centred on the design window and covers its full size, with the centre's y given
 * as a negative value.
 */
using UnityEngine;
using System.Collections;

public class MaintenanceManager : MonoBehaviour
{
    public Color bg_color;

    public IEnumerator Start()
    {
        while (!GameController.is_ready)
        {
            yield return 0;
        }

        SoundManager.instance.playBgm(SoundManager.BgmType.DEFAULT);
        FooterManager.instance.hide();
        BackGroundManager.instance.change(bg_type: BackGroundManager.BgType.DEFAULT, b: bg_color, force: true);

        LoadEffectManager.instance.release(null);
        _openWebView();
    }

    //Webview_maintenance
    private void _openWebView()
    {
        string url = NwConfig.maintenance_url;
        Vector2 pos = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH * 0.5f, -GlobalConfig.WINDOW_SIZE_HEIGHT * 0.5f);
        Vector2 size = new Vector2(GlobalConfig.WINDOW_SIZE_WIDTH, GlobalConfig.WINDOW_SIZE_HEIGHT);

        WebViewManager.instance.openUrl(url, pos, size, null, true, false);
    }
}
