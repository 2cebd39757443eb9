/*
 * Runs at app start. Awake hides the logo, records the install date and initializes the texture
 * and text tables with "jp". Start waits one frame, plays the opening movie full screen, sets two
 * KPI cohort values and loads the Login scene. When a SceneManager exists, it records Login as
 * both the current and the previous scene.
 */
using UnityEngine;
using System.Collections;

//アプリ起動時のマネージャー
public class BootManager : MonoBehaviour
{
    public GameObject logo;
    public GameObject blackBoard;

    //経過時間計測
    private float currentTime = 0.0f;
    //ムービーの時間
    private float movieTime = 37.0f;

    void Awake()
    {
        //最初は画面非表示
        logo.GetComponent<Renderer>().enabled = false;

        //インストール日時取得
        TimeManager.saveInstallDate();

        LoadTextureManager.init();
        TextManager.init("jp");
    }

    IEnumerator Start()
    {
        //ムービー表示
        yield return 0;
        string movieFileName = "opening.mp4";
        Handheld.PlayFullScreenMovie(movieFileName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

        //ムービー終了

        //インストール経過日時KPI
        KPIManager.setCohortVariable(1, TimeManager.getInstallInterval());
        //支払状態KPI
        KPIManager.setCohortVariable(2, TextManager.getArrText("fiverock_paying")[(int)UserData.payingType]);

        Application.LoadLevel("Login");

        if (SceneManager.instance != null)
        {
            SceneManager.instance.setPrevSceneNamePublic("Login");
            SceneManager.instance.setCurSceneName("Login");
        }
    }
}
